/*
 * Uploads or deletes one asset picture on the server, chosen by the change log's Method. The
 * picture's unique id comes from EntityId and the asset's unique id comes from Parameter. Both ids
 * must be non-empty and both records must exist locally, or the change log is reported done with
 * no request. For Add, the full-size picture bytes are loaded and sent; for Delete, only the
 * picture's type and unique id are sent.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class AddOrDeletePictureSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly PictureCacheRepository _pictureRepository;
        private readonly ILocalization _localization;

        public AddOrDeletePictureSyncTask(IApiInvoker apiInvoker,
           AssetRepository assetRepository,
           PictureCacheRepository pictureRepository,
           ChangeLog changeLog,
           ILocalization localization)
            : base(apiInvoker, changeLog)
        {
            _assetRepository = assetRepository;
            _pictureRepository = pictureRepository;
            _localization = localization;
        }

        public async override Task ExecuteAsync()
        {
            // A Parameter that is not a string becomes null here, and that ends the job at the
            // empty check below.
            var assetUniqueId = this._changeLog.Parameter as string;
            var pictureUniqueId = this._changeLog.EntityId;

            if (string.IsNullOrEmpty(pictureUniqueId) || string.IsNullOrEmpty(assetUniqueId))
            {
                _syncJobCallback?.OnSyncJobDone(_changeLog);
                return;
            }

            var pictureResponse = await _pictureRepository.FindAsync(p => p.UniqueId == pictureUniqueId);
            var asset = await _assetRepository.FindAsync(a => a.UniqueID == assetUniqueId);

            if (asset == null || pictureResponse == null)
            {
                _syncJobCallback?.OnSyncJobDone(_changeLog);
                return;
            }

            // The branch follows Method, not the task kind the factory matched, so the same class
            // serves both picture task kinds.
            if (_changeLog.Method == ChangeMethod.Add)
            {
                // If no bytes can be loaded for the full-size picture, the upload is skipped and
                // the change log is reported done.
                var pictureBytes = await PictureUtils.GetPictureBytesAsync(null, asset, pictureResponse.UniqueId, PictureSize.FullSize);
                if (pictureBytes == null)
                {
                    this._syncJobCallback?.OnSyncJobDone(_changeLog);
                    return;
                }

                var jobName = string.Format(_localization.GetString("Sync_UpdatePicture"), asset.AssetName);

                var request = PictureUtils.CreatePictureRequest(pictureResponse.PictureType, pictureBytes, pictureResponse.UniqueId);
                await this.InvokeApiAsync(jobName, AssetApi.AddPicture(asset.AssetID, asset.UniqueID, request));
            }
            else if (_changeLog.Method == ChangeMethod.Delete)
            {
                var jobName = string.Format(_localization.GetString("Sync_DeletePicture"), asset.AssetName);

                // The delete request is built by the same helper with null bytes, so the picture
                // is identified by its type and unique id alone.
                var request = PictureUtils.CreatePictureRequest(pictureResponse.PictureType, null, pictureResponse.UniqueId);

                await this.InvokeApiAsync(jobName, AssetApi.DeletePicture(asset.AssetID, asset.UniqueID, request));
            }
        }
    }
}
