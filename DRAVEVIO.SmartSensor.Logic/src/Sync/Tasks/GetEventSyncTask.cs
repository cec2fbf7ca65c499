/*
 * Refreshes the local event list for one organization when a GetEvents change log runs. The
 * organization id is given by the factory at build time. The request runs through the base class's
 * InvokeApiAsync under a localized job name, and nothing in the change log itself is read.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class GetEventSyncTask : SyncTaskBase
    {
        private readonly EventRepository _eventRepository;
        /// <summary>
        /// This id is passed to the request as the organization filter and does not change after
        /// construction.
        /// </summary>
        private readonly int _organizationID;
        private readonly ILocalization _localization;

        public GetEventSyncTask(IApiInvoker apiInvoker, EventRepository eventRepository, int organizationID, ChangeLog changeLog, ILocalization localization)
            : base(apiInvoker, changeLog)
        {
            _eventRepository = eventRepository;
            _organizationID = organizationID;
            _localization = localization;
        }

        public async override Task ExecuteAsync()
        {
            var jobName = _localization.GetString("Sync_GetEvents");

            // All types of the open events are fetched. The stored list is cleaned before the
            // response is written.
            await this.InvokeApiAsync(jobName,
            EventLogApi.GetEventLogs(EventLogType.All, _organizationID, filterClosed: true)
            .OnSuccesAsync(async response =>
               await _eventRepository.PutAfterCleanAsync(response)));
        }
    }
}
