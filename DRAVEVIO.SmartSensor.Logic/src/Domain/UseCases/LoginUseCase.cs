/*
 * Logs in with the user's credentials and this device's UID through the auth API. On success it
 * records the user name, the device UID and the returned auth session in the session store before
 * telling the callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class LoginUseCase : IUseCase<LoginData, LoginUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnLoginSuccess();
            void OnLoginFail(ApiError apiError);            
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;

        public LoginUseCase(IApiInvoker apiInvoker, ISessionStore sessionStore)
        {
            _apiInvoker = apiInvoker;
            _sessionStore = sessionStore;
        }

        public async Task ExecuteAsync(LoginData loginData, ICallback callback)
        {
            // The same request object supplies the DeviceUid that is later stored in the session,
            // so the stored UID is exactly the one sent.
            var loginRequest = new DeviceLoginRequest
            {
                Username = loginData.Username,
                Password = loginData.Password,
                DeviceUid = DeviceParameterUtils.GetDeviceUid()
            };

            await _apiInvoker.InvokeAsync(AuthApi.Login(loginRequest)
                .OnSucces(loginResponse =>
                {
                    _sessionStore.EmailAddress = loginData.Username;
                    _sessionStore.DeviceUid = loginRequest.DeviceUid;
                    // The session store is filled before OnLoginSuccess runs, so the callback sees
                    // the new session. A null callback is allowed.
                    _sessionStore.AuthSession = loginResponse;
                    callback?.OnLoginSuccess();
                })
                .OnFailure(apiError =>
                {
                    // The store is left untouched on failure, and the ApiError is handed over
                    // unchanged.
                    callback?.OnLoginFail(apiError);
                }));
        }

        /// <summary>
        /// Has no effect; it cancels no request.
        /// </summary>
        public void Stop()
        {
        }
    }
}
