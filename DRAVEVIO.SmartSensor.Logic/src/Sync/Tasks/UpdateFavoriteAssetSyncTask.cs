/*
 * Pushes an asset's favorite flag to the server. The flag is read from the locally stored asset
 * when the task runs, so the current local state is sent rather than a value saved with the
 * change.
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
    public class UpdateFavoriteAssetSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly ILocalization _localization;

        public UpdateFavoriteAssetSyncTask(IApiInvoker apiInvoker, AssetRepository assetRepository, ChangeLog changeLog, ILocalization localization)
            : base(apiInvoker, changeLog)
        {
            _assetRepository = assetRepository;
            _localization = localization;
        }

        public override async Task ExecuteAsync()
        {
            var editAsset = await _assetRepository.FindAsync(a => a.UniqueID.Equals(_changeLog.EntityId));
            if (editAsset == null)
            {
                // If the asset no longer exists locally, the change is reported done and no call
                // is made.
                _syncJobCallback?.OnSyncJobDone(_changeLog);
                return;
            }
            
            string jobName = string.Format(_localization.GetString("Sync_UpdateFavorite"), editAsset.AssetName);
            await InvokeApiAsync(jobName,
                AssetApi.ChangeFavoriteState(editAsset, editAsset.IsFavorite));
        }
    }
}
