/*
 * Syncs pending local changes and server downloads one change log at a time. InitializeAsync loads
 * stored change logs into a ChangeLogStore and must finish before StartAsync goes on. StartAsync
 * copies the store into a queue and works through it, building a sync task for each entry; each
 * task reports back through the ISyncJobCallback methods. Succeeded, failed and unbuildable
 * entries are removed from the store and the repository, while a stop ends the run and leaves the
 * rest for the next one. New change logs from the API invoker are stored and persisted, and
 * _isSyncing keeps runs from overlapping.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using DRAVEVIO.SmartSensor.Logic.Sync.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    public class SyncEngine : ISyncEngine, ISyncJobCallback, IChangeLogListener
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;
        private readonly IConnectivityManager _connectivityManager;
        private readonly ILogger _logger;
        private readonly SyncTaskFactory _syncTaskFactory;

        private readonly ChangeLogRepository _changeLogRepo;
        private readonly MeasurementDataRepository _measurementDataRepository;
        private readonly ChangeLogStore _changeLogStore;
        /// <summary>
        /// Completed by InitializeAsync; StartAsync awaits it so a run never starts before the
        /// stored change logs are loaded.
        /// </summary>
        private readonly TaskCompletionSource<bool> _isInitializationComplete;

        private ISyncEngineCallback _callback;
        /// <summary>
        /// A snapshot taken at the start of a run; entries added during the run go only to the
        /// store and wait for the next StartAsync.
        /// </summary>
        private Queue<ChangeLog> _changeLogQueue;
        private bool _isSyncing;

        public SyncEngine(IApiInvoker apiInvoker, ISessionStore sessionStore,
            IConnectivityManager connectivityManager, ILogger logger, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _sessionStore = sessionStore;
            _connectivityManager = connectivityManager;
            _logger = logger;

            _syncTaskFactory = new SyncTaskFactory(apiInvoker, sessionStore, logger, localization);

            _changeLogRepo = new ChangeLogRepository();
            _measurementDataRepository = new MeasurementDataRepository();
            _changeLogStore = new ChangeLogStore();
            _isInitializationComplete = new TaskCompletionSource<bool>();
        }

        public async Task InitializeAsync()
        {
            _apiInvoker.SetChangeLogListener(this);

            var changeLogs = await _changeLogRepo.GetAllAsync();
            _changeLogStore.AddRange(changeLogs);

            _isInitializationComplete.TrySetResult(true);
        }

        public async Task StartAsync()
        {
            // Without an auth session, or while a run is already active, the call returns at once.
            if (_sessionStore.AuthSession == null)
                return;

            if (_isSyncing)
                return;

            await _isInitializationComplete.Task;

            // When offline, nothing happens and _isSyncing stays false, so a later StartAsync can
            // still begin a run.
            if (_connectivityManager.IsNetworkAvailable())
            {
                _isSyncing = true;

                _callback?.OnSyncProcessStart();

                _changeLogQueue = new Queue<ChangeLog>(_changeLogStore.GetChangeLogs());
                await ProcessNextChangelogAsync();
            }
        }

        public void CreateCrashLog()
        {
            var crashChangelog = new ChangeLog
            {
                Method = ChangeMethod.Add,
                Type = EntityType.LogReport,
                Parameter = new AppLogRequestBase
                {
                    LogLevel = LogLevelType.Error,
                    AttachLogFile = true
                }
            };

            AddChangeLog(crashChangelog);
        }

        public void SetSyncEngineCallback(ISyncEngineCallback callback)
        {
            _callback = callback;
        }

        private async Task ProcessNextChangelogAsync()
        {
            // A session lost mid-run ends the run and leaves the unprocessed entries in the store.
            if (_sessionStore.AuthSession == null)
            {
                _callback?.OnSyncProcessFinish();
                _isSyncing = false;
                return;
            }

            // Each call takes one entry, and ProcessChangeLogAsync calls back here, so entries run
            // strictly in queue order, each awaited before the next. An empty queue clears the
            // helper tables and ends the run.
            ChangeLog changeLog = _changeLogQueue.Any() ? _changeLogQueue.Dequeue() : null;
            if (changeLog != null)
                await ProcessChangeLogAsync(changeLog);
            else
            {
                await CleanHelperTables();
                _callback?.OnSyncProcessFinish();
                _isSyncing = false;
            }
        }

        private async Task ProcessChangeLogAsync(ChangeLog changeLog)
        {
            // An entry with no matching task is dropped from the store and the repository instead
            // of being retried.
            ISyncTask syncTask = _syncTaskFactory.BuildTask(changeLog);
            if (syncTask != null)
            {
                syncTask.SetCallback(this);
                await syncTask.ExecuteAsync();
            }
            else
                RemoveChangeLog(changeLog);

            // make sure we are still sync before moving to next task
            if (_isSyncing)
                await ProcessNextChangelogAsync();
        }

        private async Task CleanHelperTables()
        {
            await _measurementDataRepository.CleanAsync();
        }

        #region ChangeLog callbacks

        /// <summary>
        /// Entries without an EntityId are always added; those with one are added only when an
        /// equal entry is not already pending.
        /// </summary>
        void IChangeLogListener.OnChangeLog(ChangeLog changeLog)
        {
            if (changeLog.EntityId == null || !_changeLogStore.Contains(changeLog))
            {
                AddChangeLog(changeLog);
            }
        }

        #endregion

        #region Sync job callbacks

        void ISyncJobCallback.OnSyncJobStart(ChangeLog changeLog, string message)
        {
            // Get entries are reported as downloads, all others as uploads.
            JobStatus status = changeLog.Method == ChangeMethod.Get ? JobStatus.Downloading : JobStatus.Uploading;
            _callback?.OnSyncJobEvent(changeLog, message, status);
        }

        void ISyncJobCallback.OnSyncJobSuccess(ChangeLog changeLog, string message)
        {
            RemoveChangeLog(changeLog);

            _callback?.OnSyncJobEvent(changeLog, message, JobStatus.Success);
        }

        void ISyncJobCallback.OnSyncJobFail(ChangeLog changeLog, string message, ApiError error)
        {
            RemoveChangeLog(changeLog);
            // Both branches drop the entry: a client error on a non-Get entry is reported with
            // Uploading status, and any other failure with Fail.
            if (error.ErrorCode == ApiErrorCode.ClientError &&
                changeLog.Method != ChangeMethod.Get)
            {
                _callback?.OnSyncJobEvent(changeLog, $"{message} {error.ErrorCode} - {error.Message}", JobStatus.Uploading);
            }
            else
            {
                _callback?.OnSyncJobEvent(changeLog, $"{message} {error.ErrorCode} - {error.Message}", JobStatus.Fail);
            }
        }

        /// <summary>
        /// A stop does not remove the entry. Clearing _isSyncing halts ProcessChangeLogAsync after
        /// the current task, so this entry and the rest stay stored for the next run.
        /// </summary>
        void ISyncJobCallback.OnSyncJobStop(ChangeLog changeLog, string message, ApiError error)
        {
            _callback?.OnSyncJobEvent(changeLog, $"{message} {error.ErrorCode} - {error.Message}", JobStatus.Fail);
            _callback?.OnSyncProcessFinish();
            _isSyncing = false;
        }

        void ISyncJobCallback.OnSyncJobDone(ChangeLog changeLog)
        {
            RemoveChangeLog(changeLog);
        }

        #endregion

        /// <summary>
        /// Callers do not await this: the in-memory add happens at once, and the repository write
        /// finishes later.
        /// </summary>
        private async void AddChangeLog(ChangeLog changeLog)
        {
            _changeLogStore.Add(changeLog);

            await _changeLogRepo.PutAsync(changeLog);
        }

        private async void RemoveChangeLog(ChangeLog changeLog)
        {
            _changeLogStore.Remove(changeLog);

            // Entries without an Id, such as the store's built-in Get entries, are removed only
            // from memory.
            if (changeLog?.Id != null)
                await _changeLogRepo.DeleteAsync(changeLog);
        }
    }
}
