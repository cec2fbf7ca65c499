/*
 * Decides whether the stored login session can be used and reports the outcome only through the
 * callback. If the app version changed since the last run, the session is wiped and the new
 * version is recorded. A session without a refresh token is invalid. A token with more than ten
 * minutes left is kept if the current user's organization still matches the session's. Otherwise
 * the token is refreshed, and the outcome depends on the refresh response.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class VerifySessionUseCase : IUseCase<Object, VerifySessionUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;
        private readonly ILocalStorage _localStorage;
        /// <summary>
        /// Kept in a field so the API success and failure handlers can reach it; it is replaced on
        /// every ExecuteAsync.
        /// </summary>
        private ICallback _callback;

        public VerifySessionUseCase(IApiInvoker apiInvoker, ISessionStore sessionStore, ILocalStorage localStorage)
        {
            _apiInvoker = apiInvoker;
            _sessionStore = sessionStore;
            _localStorage = localStorage;
        }

        public async Task ExecuteAsync(object unused, ICallback callback)
        {
            _callback = callback;
            var previousAppVersion = _localStorage.GetData<string>("AppVersion");

            // A null value (nothing stored yet) and a different version are treated alike: the
            // session is cleared, so the check below ends in OnSessionInvalid.
            if (previousAppVersion == null || !previousAppVersion.Equals(DeviceParameterUtils.GetAppVersion()))
            {
                _sessionStore.AuthSession = null;
                _localStorage.PutData("AppVersion", DeviceParameterUtils.GetAppVersion());
            }

            // The null-conditional operator covers both a missing session and a session without a
            // refresh token.
            if (_sessionStore.AuthSession?.RefreshToken == null)
            {
                callback.OnSessionInvalid();
                return;
            }

            // Example: with 15 minutes left the session goes on to the organization check; with 5
            // minutes left it goes to the token refresh.
            if (IsSessionValid())
            {
                await CheckIfOrganizationChangedAsync();
                return;
            }

            await RefreshAuthTokenAsync();
        }

        /// <summary>
        /// Does nothing, so API calls already in flight still reach the callback.
        /// </summary>
        public void Stop()
        {
        }

        private async Task RefreshAuthTokenAsync()
        {
            var refreshToken = new TokenRefresh
            {
                RefreshToken = _sessionStore.AuthSession.RefreshToken,
                DeviceUid = _sessionStore.DeviceUid
            };

            // OnSucces is spelled as the API wrapper declares it.
            var apiCall = AuthApi.RefreshToken(refreshToken)
                .OnSucces(loginResponse =>
                {
                    // The whole login response becomes the new session, replacing the refresh
                    // token and expiration together.
                    _sessionStore.AuthSession = loginResponse;

                    _callback?.OnSessionAvailable();
                })
                .OnFailure(apiError =>
                {
                    var apiErrorCode = apiError.ErrorCode;
                    // Only these two codes drop the session and report it invalid; any other error
                    // leaves the stored session untouched and reports a verification failure with
                    // the error.
                    if (apiErrorCode == ApiErrorCode.REFRESH_TOKEN_NOT_FOUND || apiErrorCode == ApiErrorCode.UUID_MISMATCH)
                    {
                        _sessionStore.AuthSession = null;

                        _callback?.OnSessionInvalid();
                        return;
                    }

                    _callback?.OnSessionVerificationFail(apiError);
                });

            await _apiInvoker.InvokeAsync(apiCall);
        }

        private async Task CheckIfOrganizationChangedAsync()
        {
            var apiCall = UserApi.GetCurrentUser()
                .OnSucces(userResponse =>
                {
                    // An organization mismatch is reported as invalid but does not clear the
                    // stored session here.
                    if (userResponse.Organization.OrganizationID == _sessionStore.AuthSession.OrganizationID)
                    {
                        _callback?.OnSessionAvailable();
                    }
                    else
                    {
                        _callback?.OnSessionInvalid();
                    }
                })
                .OnFailure(apiError => { _callback?.OnSessionVerificationFail(apiError); });

            await _apiInvoker.InvokeAsync(apiCall);
        }

        private bool IsSessionValid()
        {
            // A missing expiration counts as not valid, which leads to a refresh rather than a
            // rejection.
            if (_sessionStore.AuthSession?.Expiration == null)
            {
                return false;
            }

            var currentUtcTime = DateTime.UtcNow;
            if (currentUtcTime > _sessionStore.AuthSession.Expiration)
            {
                return false;
            }

            // Expiration can be nullable; the subtraction and comparison then use lifted
            // operators, and the null case was handled above.
            var timeUntilExpiration = _sessionStore.AuthSession.Expiration - currentUtcTime;

            // Example: at 10:00 with expiration at 10:09, 9 minutes is not more than 10, so the
            // result is false and the token is refreshed; exactly 10 minutes left also gives
            // false.
            var minimumLifeTime = TimeSpan.FromMinutes(10);
            return timeUntilExpiration > minimumLifeTime;
        }

        public interface ICallback
        {
            void OnSessionAvailable();
            void OnSessionInvalid();
            void OnSessionVerificationFail(ApiError error);
        }
    }
}
