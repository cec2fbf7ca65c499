/*
 * Sends an asset's stored authentication id for its sensor to the server. The change log's
 * EntityId is matched against the asset's DeviceID. With no matching asset, the change log is
 * reported done and no request is made.
 */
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
    public class UpdateAIDSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly ILocalization _localization;

        public UpdateAIDSyncTask(IApiInvoker apiInvoker, AssetRepository assetRepository, ChangeLog changeLog, ILocalization localization)
            : base(apiInvoker, changeLog)
        {
            _assetRepository = assetRepository;
            _localization = localization;
        }

        public async override Task ExecuteAsync()
        {
            var asset = await _assetRepository.FindAsync(a => a.DeviceID.Equals(this._changeLog.EntityId));

            if (asset == null)
            {
                this._syncJobCallback?.OnSyncJobDone(_changeLog);
                return;
            }

            var jobName = _localization.GetString("Sync_UpdateAID");

            // The sensor identifier, the sensor type as its integer value and the AuthenticationID
            // all come from the local asset record, so the value sent is whatever is stored when
            // the task runs.
            await this.InvokeApiAsync(jobName, SensorApi.PostSensorAID(asset.Sensor.SensorIdentifier, (int)asset.SensorType, asset.AuthenticationID));
        }
    }
}
