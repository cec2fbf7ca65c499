/*
 * Sends local edits of an asset to the server. The asset is found by the change log's entity id
 * and turned into an edit request, and the target plant's unique id comes from the change log
 * parameter. Unlike asset creation, neither the local asset nor any server response is written
 * back, whatever the result.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class UpdateAssetSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly PlantRepository _plantRepository;
        private readonly ILocalization _localization;

        public UpdateAssetSyncTask(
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
            var editAsset = await _assetRepository.FindAsync(a => a.UniqueID.Equals(_changeLog.EntityId));
            if (editAsset == null)
            {
                // With no local asset, the change is reported done and nothing is sent.
                _syncJobCallback?.OnSyncJobDone(_changeLog);
                return;
            }
            
            var editRequest = new EditAssetRequest(editAsset)
            {
                PlantUniqueID = _changeLog.Parameter as string
            };

            if (!string.IsNullOrEmpty(editRequest.PlantUniqueID))
            {
                var plant = await _plantRepository.FindAsync(a => a.UniqueID.Equals(editRequest.PlantUniqueID));
                if (plant != null)
                {
                    // Plant id and coordinates go into the request only, not into the stored
                    // asset; an unknown plant leaves whatever values the request was built with.
                    editRequest.PlantID = plant.PlantID;
                    editRequest.LocationLatitude = plant.LocationLatitude;
                    editRequest.LocationLongitude = plant.LocationLongitude;
                }
            }

            string jobName = string.Format(_localization.GetString("Sync_EditAsset"), editAsset.AssetName);
            await InvokeApiAsync(jobName,
                AssetApi.EditAsset(editAsset, editRequest));
        }
    }
}
