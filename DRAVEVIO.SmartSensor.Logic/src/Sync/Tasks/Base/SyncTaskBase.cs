/*
 * Common base for sync tasks that each replay one change log entry against the server. Subclasses
 * implement ExecuteAsync, read the shared change log, and call InvokeApiAsync. That method wraps
 * the call with success and failure handlers, reports progress through the callback set by
 * SetCallback, and returns an outcome. Every callback use is null-conditional, so without
 * SetCallback before ExecuteAsync the task runs silently.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base
{
    public abstract class SyncTaskBase : ISyncTask
    {
        /// <summary>
        /// Resolved once for the type through the Xamarin.Forms DependencyService and shared by all
        /// tasks; it is used only to tell a lost connection apart from other failures.
        /// </summary>
        private static readonly IConnectivityManager _connectivityManager = DependencyService.Get<IConnectivityManager>();
        /// <summary>
        /// None is returned only if neither handler has run by the time the queued call completes.
        /// </summary>
        protected enum SyncResult { None, Success, Fail, NoNetwork }
        private readonly IApiInvoker _apiInvoker;
        protected readonly ChangeLog _changeLog;
        protected ISyncJobCallback _syncJobCallback;

        public SyncTaskBase(IApiInvoker apiInvoker, ChangeLog changeLog)
        {
            _apiInvoker = apiInvoker;
            _changeLog = changeLog;
        }

        public void SetCallback(ISyncJobCallback syncJobCallback)
        {
            _syncJobCallback = syncJobCallback;
        }

        public abstract Task ExecuteAsync();

        protected async Task<SyncResult> InvokeApiAsync<T>(string jobName, IApiCall<T> apiCall)
        {
            SyncResult result = SyncResult.None;
            _syncJobCallback?.OnSyncJobStart(_changeLog, jobName);
            // Sent as a queued call, which is sent as it is: a replayed change is not logged
            // again, and one whose call is always logged (isolated) reaches the server.
            await _apiInvoker.InvokeQueueAsync(new Queue<IApiCall>(new IApiCall[] { apiCall.OnSucces((T response) =>
            {
                _syncJobCallback?.OnSyncJobSuccess(_changeLog, jobName);
                result = SyncResult.Success;
            })
            .OnFailure((ApiError apiError) =>
            {
                //if exception has appeared, because there is no network
                if (!_connectivityManager.IsNetworkAvailable())
                {
                    _syncJobCallback?.OnSyncJobStop(_changeLog, jobName, apiError);
                    result = SyncResult.NoNetwork;
                    return;
                }

                // A server error stops the job the way a lost network does, while other errors
                // fail it. Both come back as Fail, so subclasses cannot tell them apart.
                if (apiError.ErrorCode == ApiErrorCode.ServerError)
                {
                    _syncJobCallback?.OnSyncJobStop(_changeLog, jobName, apiError);
                    result = SyncResult.Fail;
                    return;
                }
                _syncJobCallback?.OnSyncJobFail(_changeLog, jobName, apiError);
                result = SyncResult.Fail;
            }) }));
            return result;
        }
    }
}
