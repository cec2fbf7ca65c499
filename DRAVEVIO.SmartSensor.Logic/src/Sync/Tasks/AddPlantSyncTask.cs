/*
 * Sends a locally created plant, found by the change log's entity id, to the server as a plant
 * creation call. On success the local row is deleted and the server's response is stored in its
 * place, so the local copy takes on whatever the server returned.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class AddPlantSyncTask : SyncTaskBase
    {
        private readonly PlantRepository _plantRepository;
        private readonly ILocalization _localization;

        public AddPlantSyncTask(IApiInvoker apiInvoker, PlantRepository plantRepository, ChangeLog changeLog, ILocalization localization) : base(apiInvoker, changeLog)
        {
            _plantRepository = plantRepository;
            _localization = localization;
        }

        public override async Task ExecuteAsync()
        {
            var addPlant = await _plantRepository.FindAsync(a => a.UniqueID.Equals(_changeLog.EntityId));
            // A plant no longer present locally ends the change as done, with no call.
            if (addPlant == null)
            {
                _syncJobCallback?.OnSyncJobDone(_changeLog);
                return;
            }
            
            // The local row is replaced by the server's version only on success; on failure or no
            // network the plant stays stored locally.
            string jobName = string.Format(_localization.GetString("Sync_AddPlant"), addPlant.PlantName);
            await InvokeApiAsync(jobName,
                PlantApi.AddPlant(addPlant)
                    .OnSuccesAsync(async response =>
                    {
                        // The delete comes before the put so the old local row does not remain
                        // alongside the server's version.
                        await _plantRepository.DeleteAsync(addPlant);
                        await _plantRepository.PutAsync(response);
                    }));
        }
    }
}
