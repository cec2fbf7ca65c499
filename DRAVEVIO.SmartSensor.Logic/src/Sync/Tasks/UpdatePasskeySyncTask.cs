/*
 * Sends a sensor's authentication passkey to the server, using data carried in the change log's
 * Parameter rather than a local lookup.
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
    public class UpdatePasskeySyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly ILocalization _localization;

        public UpdatePasskeySyncTask(IApiInvoker apiInvoker, AssetRepository assetRepository, ChangeLog changeLog, ILocalization localization)
            :base(apiInvoker,changeLog)
        {
            _assetRepository = assetRepository;
            _localization = localization;
        }

        public async override Task ExecuteAsync()
        {
            var sensorInformation = this._changeLog.Parameter as SensorInformation;
            // When Parameter is not a SensorInformation, the method returns without a request and
            // without calling the sync callback.
            if (sensorInformation != null)
            {
                var jobName = _localization.GetString("Sync_UpdatePasskey");
                // The device id, the sensor type as an integer and the passkey all come from the
                // SensorInformation object.
                await this.InvokeApiAsync(jobName, SensorApi.RestoreSensorPassKey(sensorInformation.DeviceID, (int)sensorInformation.SensorTypeKey.SensorType, sensorInformation.AuthenticationPassKey));
            }
        }
    }
}
