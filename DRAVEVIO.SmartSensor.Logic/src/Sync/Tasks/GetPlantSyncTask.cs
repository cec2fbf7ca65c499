/*
 * Downloads the organization's plant list and writes it to the local plant store. Unlike most
 * other tasks it ignores the change log's entity id; the organization id is fixed at construction.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class GetPlantSyncTask : SyncTaskBase
    {
        private readonly PlantRepository _plantRepository;
        private readonly int _organizationID;
        private readonly ILocalization _localization;

        public GetPlantSyncTask(IApiInvoker apiInvoker, PlantRepository plantRepository, int organizationID, ChangeLog changeLog,
            ILocalization localization)
            : base(
                apiInvoker,
                changeLog)
        {
            _plantRepository = plantRepository;
            _organizationID = organizationID;
            _localization = localization;
        }

        public override async Task ExecuteAsync()
        {
            // This job name has no placeholder to fill, unlike the per-entity tasks.
            string jobName = _localization.GetString("Sync_GetPlants");
            await InvokeApiAsync(jobName,
                PlantApi.GetPlantList(_organizationID)
                    .OnSuccesAsync(async response =>
                    {
                        // This runs only on a successful response, so a failed fetch leaves the
                        // stored plants as they were.
                        await _plantRepository.PutAfterCleanAsync(response);
                    }));
        }
    }
}
