/*
 * Runs ApiCall instances against the backend on long-running background tasks. A non-null result
 * goes to the call's success handlers, while a null result or an exception goes to its failure
 * handlers. An exception that maps to SessionExpired triggers a token refresh: on success the new
 * session is stored and the original call is executed again, and on failure the refresh error
 * reaches the original call's failure handlers. InvokeQueueAsync runs queued calls one after
 * another and stops at the first failure. The HttpClient and auth handler are static and shared by
 * all instances, and the client is built on first access with whichever handler the most recent
 * constructor stored.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Network.Mapping;
using DRAVEVIO.SmartSensor.Logic.Network.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Network
{
    public class ApiInvoker : IApiInvoker
    {
        /// <summary>
        /// Requests that run past 60 seconds are cancelled by HttpClient, and AuthHttpClientHandler
        /// rethrows that cancellation as HttpRequestTimeOutException.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60d);

        /// <summary>
        /// While Configuration.ApiUrl is null, this returns null without caching anything, so a
        /// later access builds the client once the URL is set; after that the client and its base
        /// address stay fixed.
        /// </summary>
        internal static HttpClient HttpClient
        {
            get
            {
                if (_httpClient == null)
                {
                    var apiUrl = Configuration.ApiUrl;

                    if (apiUrl == null)
                    {
                        return null;
                    }

                    _httpClient = new HttpClient(_authHttpClientHandler)
                    {
                        BaseAddress = new Uri(apiUrl),
                        Timeout = Timeout
                    };
                }
                return _httpClient;
            }
        }

        private static HttpClient _httpClient;
        private static AuthHttpClientHandler _authHttpClientHandler;

        private readonly ISessionStore _sessionStore;
        private readonly ILocalization _localization;

        private IChangeLogListener _changeLogListener;

        /// <summary>
        /// Each construction replaces the static auth handler and calls DtoMapper.Initialize.
        /// </summary>
        public ApiInvoker(ISessionStore sessionStore, ILocalization localization)
        {
            _sessionStore = sessionStore;
            _localization = localization;
            _authHttpClientHandler = new AuthHttpClientHandler(_sessionStore);

            DtoMapper.Initialize();
        }

        /// <summary>
        /// Only ApiCall&lt;TOutput&gt; instances built in this library can run; any other IApiCall
        /// implementation gets NotSupportedException. On failure the result is default(TOutput).
        /// </summary>
        public async Task<TOutput> InvokeAsync<TOutput>(IApiCall<TOutput> apiCall)
        {
            var typedApiCAll = apiCall as ApiCall<TOutput>;
            if (typedApiCAll == null)
            {
                throw new NotSupportedException();
            }

            return await ExecuteAsync(typedApiCAll);
        }

        /// <summary>
        /// Calls are dequeued as they run, so after a failure the failed call is gone and later
        /// calls remain for the caller. Example: with the queue [A, B, C] and B failing, this
        /// returns IsSuccess false with B's error and the queue still holds [C]. An empty queue
        /// reports success at once.
        /// </summary>
        public async Task<QueueResult> InvokeQueueAsync(Queue<IApiCall> apiCallQueue)
        {
            while (apiCallQueue.Count > 0)
            {
                var apiCall = apiCallQueue.Dequeue() as ApiCall;
                if (apiCall == null)
                {
                    throw new NotSupportedException();
                }

                ApiError apiError = null;
                // The captured error marks the step as failed, which also covers a null result and
                // a failed token refresh, since both dispatch to failure handlers. The cast is
                // needed because OnFailure returns the interface type.
                await ExecuteAsync((ApiCall<object>)apiCall.GetSoftApiCall().OnFailure(error =>
                {
                    apiError = error;
                }));

                if (apiError != null)
                {
                    return new QueueResult
                    {
                        IsSuccess = false,
                        Error = apiError
                    };
                }
            }

            return new QueueResult
            {
                IsSuccess = true
            };
        }

        /// <summary>
        /// The listener is passed to every call's ExecuteAsync; in the code here only
        /// SyncableApiCall makes use of it.
        /// </summary>
        public void SetChangeLogListener(IChangeLogListener listener)
        {
            _changeLogListener = listener;
        }

        #region Private Methods

        /// <summary>
        /// StartNew with an async lambda yields Task&lt;Task&lt;TOutput&gt;&gt;, and Unwrap returns
        /// the inner task, so awaiting it waits for the whole call and its handlers rather than
        /// just its first await. A null apiCall returns default(TOutput).
        /// </summary>
        private async Task<TOutput> ExecuteAsync<TOutput>(ApiCall<TOutput> apiCall)
        {
            return await Task.Factory.StartNew(async () =>
            {
                TOutput result = default(TOutput);

                if (apiCall != null)
                {
                    try
                    {
                        result = await apiCall.ExecuteAsync(_changeLogListener);
                        // A null result is treated as a failure and reported with an error built
                        // from no exception; for a value-type TOutput this test never fails.
                        if (result != null)
                        {
                            await apiCall.DispatchOnSuccessAsync(result);
                        }
                        else
                        {
                            await apiCall.DispatchOnFailureAsync(ErrorUtils.CreateApiError(null));
                        }
                    }
                    catch (Exception ex)
                    {
                        result = await OnCallFail(apiCall, ex);
                    }
                }
                return result;
            }, TaskCreationOptions.LongRunning).Unwrap();
        }

        /// <summary>
        /// Only SessionExpired takes the refresh path; every other error code goes straight to the
        /// failure handlers and returns default(TOutput).
        /// </summary>
        internal virtual async Task<TOutput> OnCallFail<TOutput>(ApiCall<TOutput> apiCall, Exception ex)
        {
            TOutput result = default(TOutput);
            var apiError = ErrorUtils.CreateApiError(ex);

            if (apiError.ErrorCode == ApiErrorCode.SessionExpired)
            {
                var tokenRefresh = new TokenRefresh
                {
                    DeviceUid = _sessionStore.DeviceUid,
                    RefreshToken = _sessionStore.AuthSession?.RefreshToken
                };

                // The refresh call's failure handler forwards its error to the original call. An
                // Unauthorized refresh also clears the stored session and forwards the original
                // SessionExpired error instead. A failed refresh makes InvokeAsync return null,
                // which skips the retry below.
                var authSession = await InvokeAsync(AuthApi.RefreshToken(tokenRefresh).OnFailureAsync(async error =>
                {
                    if (error.ErrorCode == ApiErrorCode.Unauthorized)
                    {
                        _sessionStore.AuthSession = null;
                        error = apiError;
                    }
                    await apiCall.DispatchOnFailureAsync(error);
                }));

                if (authSession != null)
                {
                    _sessionStore.AuthSession = authSession;
                    // The retry goes through ExecuteAsync, so it gets the same success and failure
                    // dispatch and can trigger another refresh if the session expires again.
                    result = await ExecuteAsync(apiCall);
                }
            }
            else
            {
                await apiCall.DispatchOnFailureAsync(apiError);
            }
            return result;
        }
        #endregion
    }
}
