/*
 * Replays a locally logged asset creation against the server. It loads the asset matching the
 * change log's entity id and attaches it to the plant whose unique id is carried in the change log
 * parameter. It then posts the asset through the base class's queued call and stores the server
 * response locally on success. If the call fails the local asset is deleted, but with no network
 * it is kept.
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
    public class AddAssetSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly PlantRepository _plantRepository;
        private readonly ILocalization _localization;

        public AddAssetSyncTask(
            IApiInvoker apiInvoker,
            AssetRepository assetRepository,
            PlantRepository plantRepository,
            ChangeLog changeLog,
            ILocalization localization)
            : base(apiInvoker, changeLog)
        {
            _assetRepository = assetRepository;
            _plantRepository = plantRepository;
            _localization = localization;
        }

        public override async Task ExecuteAsync()
        {
            var addAsset = await _assetRepository.FindAsync(a => a.UniqueID.Equals(_changeLog.EntityId));
            // An asset that is no longer stored locally has nothing to send, so the change is
            // reported done and skipped.
            if (addAsset == null)
            {
                _syncJobCallback?.OnSyncJobDone(_changeLog);
                return;
            }
            
            string plantUniqueID = _changeLog.Parameter as string;
            if (!string.IsNullOrEmpty(plantUniqueID))
            {
                var plant = await _plantRepository.FindAsync(a => a.UniqueID.Equals(plantUniqueID));
                if (plant != null)
                {
                    // Plant id and coordinates come from the local plant record; if that plant
                    // isn't found, the asset keeps its own values.
                    addAsset.PlantID = plant.PlantID;
                    addAsset.LocationLatitude = plant.LocationLatitude;
                    addAsset.LocationLongitude = plant.LocationLongitude;
                }
            }

            string jobName = string.Format(_localization.GetString("Sync_AddAsset"), addAsset.AssetName);
            var result = await InvokeApiAsync(jobName,
                AssetApi.AddAsset(addAsset, plantUniqueID)
                    .OnSuccesAsync(async response =>
                    {
                        await _assetRepository.PutAsync(response);
                    }));

            if (result == SyncResult.Fail)
            {
                await _assetRepository.DeleteAsync(addAsset);
            }
        }
    }
}
