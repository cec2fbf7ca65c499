/*
 * Sends one event that was logged locally to the server. ExecuteAsync looks up the event log named
 * by the change log's EntityId and the asset named by its Parameter, builds a request from both,
 * and posts it through the base class's InvokeApiAsync. On success, the event the server returns
 * is stored through the event repository. When either record is missing, the change log is
 * reported done to the callback and no request is made.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class AddEventSyncTask : SyncTaskBase
    {
        private readonly EventRepository _eventRepository;
        private readonly AssetRepository _assetRepository;
        private readonly ILocalization _localization;

        public AddEventSyncTask(IApiInvoker apiInvoker, EventRepository eventRepository, AssetRepository assetRepository, ChangeLog changeLog, ILocalization localization)
            : base(apiInvoker, changeLog)
        {
            _eventRepository = eventRepository;
            _assetRepository = assetRepository;
            _localization = localization;
        }

        public async override Task ExecuteAsync()
        {
            // EntityId carries the event log id as text, and it is parsed so it can be compared
            // with EventLogId as a long.
            var eventLogId = ParseUtils.ParseLong(this._changeLog.EntityId);
            var addEventLog = await _eventRepository.FindAsync(a => a.EventLogId == eventLogId);
            if (addEventLog == null)
            {
                _syncJobCallback?.OnSyncJobDone(_changeLog);
                return;
            }

            var assetUniqueId = this._changeLog.Parameter as string;
            var asset = await _assetRepository.FindAsync(p => p.UniqueID.Equals(assetUniqueId));
            if (asset == null)
            {
                _syncJobCallback?.OnSyncJobDone(_changeLog);
                return;
            }

            // The localized template receives the event's subtype display name as its first format
            // argument.
            var jobName = string.Format(_localization.GetString("Sync_AddEvent"), addEventLog.EventLogSubtypeDisplayName);

            // The request carries the server-side AssetID taken from the local asset, while the
            // asset's UniqueID goes to the API call as a separate argument.
            var eventLogReq = new EventLogResponse()
            {
                AssetID = asset.AssetID,
                EventDescription = addEventLog.EventDescription,
                EventLogSubtypeID = addEventLog.EventLogSubtypeID,
                EventTypeID = addEventLog.EventTypeID
            };

            await this.InvokeApiAsync(jobName, EventLogApi.AddEventAsync(eventLogReq, assetUniqueId)
                .OnSucces(async response => await _eventRepository.PutAsync(response)));
        }
    }
}
