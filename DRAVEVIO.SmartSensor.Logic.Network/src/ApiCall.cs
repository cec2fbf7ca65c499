/*
 * Wraps a deferred network request together with the success and failure callbacks registered on
 * it, so an invoker can run the request and then hand the outcome to those callbacks. Handlers are
 * added through the fluent On... methods, which return the same instance for chaining.
 * ExecuteAsync starts the request only when the connectivity manager reports a network. The
 * Dispatch methods run the sync handlers and then the async handlers on the main thread, and they
 * complete only when that work ends. GetSoftApiCall re-wraps a typed call as ApiCall<object> so
 * calls with different result types can share one queue, and SyncableApiCall replaces the request
 * with a preset response plus a change-log report when working offline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Network
{
    internal class ApiCall<TResult> : ApiCall, IApiCall<TResult>
    {
        /// <summary>
        /// Invoked once per ExecuteAsync, so executing the same call again starts a new request
        /// rather than reusing an earlier result.
        /// </summary>
        private readonly Func<Task<TResult>> _apiCallTask;

        /// <summary>
        /// Created empty in the constructor, so dispatching a call with no handlers does nothing;
        /// not readonly because GetSoftApiCall assigns adapted lists on the copy it builds.
        /// </summary>
        private ICollection<OnSuccess<TResult>> _onSuccessList;
        private ICollection<OnFailure> _onFailureList;
        private ICollection<OnSuccessAsync<TResult>> _onSuccessAsyncList;
        private ICollection<OnFailureAsync> _onFailureAsyncList;

        /// <summary>
        /// Static fields of a generic class exist once per closed type, so each ApiCall&lt;T&gt;
        /// instantiation resolves its own manager when that type is first initialized;
        /// SyncableApiCall reads the one of its base type.
        /// </summary>
        protected static IConnectivityManager _connectivityManager = DependencyService.Get<IConnectivityManager>();

        /// <summary>
        /// Duplicate registrations are kept in the list, so a handler added twice runs twice;
        /// returning this allows chains such as call.OnSucces(a).OnFailure(b).
        /// </summary>
        public IApiCall<TResult> OnSucces(OnSuccess<TResult> onSuccessHandler)
        {
            _onSuccessList.Add(onSuccessHandler);
            return this;
        }

        public IApiCall<TResult> OnFailure(OnFailure onFailureHandler)
        {
            _onFailureList.Add(onFailureHandler);
            return this;
        }

        public IApiCall<TResult> OnSuccesAsync(OnSuccessAsync<TResult> onSuccessHandler)
        {
            _onSuccessAsyncList.Add(onSuccessHandler);
            return this;
        }

        public IApiCall<TResult> OnFailureAsync(OnFailureAsync onFailureHandler)
        {
            _onFailureAsyncList.Add(onFailureHandler);
            return this;
        }

        internal ApiCall(Func<Task<TResult>> apiCallTask)
        {
            _apiCallTask = apiCallTask;
            _onSuccessList = new List<OnSuccess<TResult>>();
            _onFailureList = new List<OnFailure>();
            _onSuccessAsyncList = new List<OnSuccessAsync<TResult>>();
            _onFailureAsyncList = new List<OnFailureAsync>();
        }

        /// <summary>
        /// The connectivity check comes first, so an offline call throws
        /// NetworkUnavailableException without starting a request; exceptions from the request
        /// itself reach the caller unchanged.
        /// </summary>
        internal virtual async Task<TResult> ExecuteAsync(IChangeLogListener changeLogListener)
        {
            if (!_connectivityManager.IsNetworkAvailable())
            {
                throw new NetworkUnavailableException();
            }

            return await _apiCallTask();
        }

        internal virtual async Task DispatchOnSuccessAsync(TResult result)
        {
            // The handlers run inside a main-thread callback that nothing awaits, so this
            // completion source is what lets the caller wait for them; without it the method would
            // return as soon as the callback was queued.
            var isCompleted = new TaskCompletionSource<bool>();

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    _onSuccessList.Foreach((OnSuccess<TResult> p) => 
                    {
                        p(result);
                    });
                    await _onSuccessAsyncList.ForeachAsync(async p => await p(result));
                    isCompleted.TrySetResult(true);
                }
                catch (Exception e)
                {
                    // If a handler throws, the exception is passed on to the awaiting caller,
                    // which reports it to the failure handlers.
                    isCompleted.TrySetException(e);
                }
            });

            await isCompleted.Task;
        }

        /// <summary>
        /// The invoker awaits this after a null result or an exception; the returned task completes
        /// once the failure handlers have finished or one of them has thrown.
        /// </summary>
        internal virtual async Task DispatchOnFailureAsync(ApiError apiError)
        {
            var isCompleted = new TaskCompletionSource<bool>();

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    _onFailureList.Foreach((OnFailure p) =>
                    {
                        p(apiError);
                    });
                    await _onFailureAsyncList.ForeachAsync(async p => await p(apiError));
                    isCompleted.TrySetResult(true);
                }
                catch (Exception e)
                {
                    // The failure is already being reported, so a handler that throws is logged
                    // and the caller resumes, without the failure handlers running again.
                    DependencyService.Get<ILogger>()?.Log(e.ToString(), LogLevel.Error);
                    isCompleted.TrySetResult(true);
                }
            });

            await isCompleted.Task;
        }

        /// <summary>
        /// The request factory is wrapped so its result is boxed, and each success handler is
        /// wrapped to cast the object back to TResult, which holds because the object comes from
        /// this call's own factory. Failure handlers take ApiError and need no adapting, so both
        /// failure lists are shared by reference, and a handler added to the copy is also added to
        /// this call. The copy is a plain ApiCall&lt;object&gt; even when this instance is a
        /// SyncableApiCall.
        /// </summary>
        internal override ApiCall<object> GetSoftApiCall()
        {
            ApiCall<object> apiCall = new ApiCall<object>(async () => await _apiCallTask());

            if (_onSuccessList != null)
            {
                apiCall._onSuccessList = _onSuccessList.Select(p => new OnSuccess<object>((result) => p((TResult)result))).ToList();
            }
            if (_onSuccessAsyncList != null)
            {
                apiCall._onSuccessAsyncList = _onSuccessAsyncList.Select(p => new OnSuccessAsync<object>((result) => p((TResult)result))).ToList();
            }
            apiCall._onFailureList = _onFailureList;
            apiCall._onFailureAsyncList = _onFailureAsyncList;
            return apiCall;
        }
    }

    /// <summary>
    /// Non-generic base that lets calls of different result types sit in one queue; its single
    /// member converts a call into the object-typed form that the queue runner executes.
    /// </summary>
    internal abstract class ApiCall
    {
        internal abstract ApiCall<object> GetSoftApiCall();
    }

    internal class SyncableApiCall<TResult> : ApiCall<TResult>
    {
        /// <summary>
        /// Reported to the listener when the call is handled offline, or when it fails with any
        /// error code other than Forbidden.
        /// </summary>
        private readonly DataModels.Models.ChangeLog _changeLog;
        /// <summary>
        /// Returned in place of a server response whenever the call is handled offline.
        /// </summary>
        private readonly TResult _mockResponse;
        /// <summary>
        /// When true, the call never reaches the server, even while a network is available.
        /// </summary>
        private readonly bool _handleOffline;
        private readonly bool _retryOnError;

        /// <summary>
        /// Captured in ExecuteAsync because DispatchOnFailureAsync receives no listener; it is
        /// still null if failure dispatch happens before execution.
        /// </summary>
        private IChangeLogListener _changeLogListener;

        public SyncableApiCall(Func<Task<TResult>> apiCallTask, DataModels.Models.ChangeLog changeLog, TResult mockResponse, bool handleOffline, bool retryOnError)
            : base(apiCallTask)
        {
            _changeLog = changeLog;
            _mockResponse = mockResponse;
            _handleOffline = handleOffline;
            _retryOnError = retryOnError;
        }

        /// <summary>
        /// Example: with _handleOffline false and no network, the change log goes to the listener
        /// and _mockResponse is returned, so the base check that would throw
        /// NetworkUnavailableException is never reached; the invoker then dispatches success for a
        /// non-null mock and failure for a null one.
        /// </summary>
        internal override async Task<TResult> ExecuteAsync(IChangeLogListener changeLogListener)
        {
            _changeLogListener = changeLogListener;
            if (!_connectivityManager.IsNetworkAvailable() || _handleOffline)
            {
                _changeLogListener?.OnChangeLog(_changeLog);
                return _mockResponse;
            }

            return await base.ExecuteAsync(changeLogListener);
        }

        /// <summary>
        /// A Forbidden error skips the change log; any other error code records it before the
        /// failure handlers run.
        /// </summary>
        internal override Task DispatchOnFailureAsync(ApiError apiError)
        {
            if (apiError.ErrorCode != ApiErrorCode.Forbidden)
            {
                _changeLogListener?.OnChangeLog(_changeLog);
            }

            return base.DispatchOnFailureAsync(apiError);
        }
    }
}
