/*
 * Posts a pending sensor feature request to the server. The asset and the request are both found
 * by the change log's entity id, and the asset's sensor type is written into the request before
 * sending. Unless the failure came from a lost network, the pending request is deleted after the
 * call. On a failed call the asset's feature list is also rolled back.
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
    public class AddSensorFeatureSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly SensorFeatureRepository _sensorFeatureRepository;
        private readonly ILocalization _localization;

        public AddSensorFeatureSyncTask(IApiInvoker apiInvoker, AssetRepository assetRepository, SensorFeatureRepository sensorFeatureRepository, ChangeLog changeLog, ILocalization localization)
            : base(apiInvoker, changeLog)
        {
            _assetRepository = assetRepository;
            _sensorFeatureRepository = sensorFeatureRepository;
            _localization = localization;
        }

        public override async Task ExecuteAsync()
        {
            var asset = await _assetRepository.FindAsync(p => p.UniqueID.Equals(_changeLog.EntityId));
            var featureRequest = await _sensorFeatureRepository.FindAsync(p => p.UniqueId.Equals(_changeLog.EntityId));
            if (featureRequest == null || asset == null)
            {
                // A missing request or asset ends the change as done, with no call.
                _syncJobCallback?.OnSyncJobDone(_changeLog);
                return;
            }

            // The enum value of the asset's sensor type becomes the numeric id sent to the server.
            featureRequest.SensorTypeId = (int)asset.SensorType;
            string jobName = string.Format(_localization.GetString("Sync_AddSensorFeature"), asset.AssetName);
            var result = await InvokeApiAsync(jobName,
                SensorApi.PostSensorFeatures(featureRequest));

            // On failure the requested features are removed from the asset's sensor feature list,
            // and the asset is stored again.
            if (result == SyncResult.Fail)
            {
                // An asset with no sensor or no feature list is neither rolled back nor stored
                // again.
                if (asset?.Sensor?.Features != null)
                {
                    foreach (var feature in featureRequest.Features)
                    {
                        asset.Sensor.Features.Remove(feature);
                    }
                    await _assetRepository.PutAsync(asset);
                }
            }

            // Every result except NoNetwork discards the request, so only a lost connection keeps
            // it stored.
            if (result != SyncResult.NoNetwork)
            {
                await _sensorFeatureRepository.DeleteAsync(featureRequest);
            }
        }
    }
}
