/*
 * Connects to a pump sensor, authenticates and writes a speed-synchronization setting that ties it
 * to a motor sensor MAC, then on success reports a feature built from the parameter's master
 * sensor values. ExecuteJobAsync stops at the first step that returns false and calls
 * EndAsync(true) only after all three steps succeed. OnEnd reports through the callback captured
 * at the start of the run and passes a result only on success. IsSupportedAsync checks firmware
 * features on its own and shares no state with a run.
 */
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetSynchronization;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Helpers;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class SetSynchronizationPumpSensorJob
        : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Seconds added to the current UTC epoch time, so the timestamp sent to the sensor lies
        /// 120 seconds in the future.
        /// </summary>
        private const int TwoMinutesDelaySecs = 120;

        /// <summary>
        /// Captured on each run from the callback argument, so OnEnd reports to the latest run's
        /// callback and stays silent when that run passed null.
        /// </summary>
        private ICallback _callback;

        public SetSynchronizationPumpSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _callback = callback;
            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            // Example: if the epoch clock reads 1000000 seconds, the sensor is sent 1000120 after
            // the cast to int; MotorSensorMAC is sent as given even when Enable is false.
            var syncSpeed = new SmartSensorSpeedSync
                            {
                                Enable = parameter.Enable,
                                SensorType = SpeedSyncSensorType.Pump,
                                Timestamp = (int)DateUtils.GetUtcEpochSecondsNow() + TwoMinutesDelaySecs,
                                MotorSensorMAC = parameter.MasterSensorMAC
                            };

            if (!await SetSyncSpeedAsync(syncSpeed))
            {
                return;
            }

            // Reached only when begin, authentication and the sync write all returned true.
            await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The base end handling runs before the result is built and reported.
            base.OnEnd(device, isSuccessful, message);

            if (isSuccessful)
            {
                // When sync is disabled both values are null, so the uploaded feature clears the
                // motor link rather than keeping the old one.
                string sensorMac = Parameter.Enable ? Parameter.MasterSensorMAC : null;
                string sensorIdentifier = Parameter.Enable ? Parameter.MasterSensorIdentifier : null;

                var result = new Result { SynchronizationFeature = FeatureFactoryPump.BuildSyncSpeedFeature(Parameter.Asset, sensorMac, sensorIdentifier) };
                _callback?.OnJobEnd(isSuccessful, message, result);
            }
            else
            {
                // A failed run passes no result, so the caller gets no feature to store.
                _callback?.OnJobEnd(isSuccessful, message, null);
            }
        }

        /// <summary>
        /// Supported only when the firmware exposes both sync features; the second lookup is
        /// skipped if the first is missing.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            bool hasSyncFeature = await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "MasterMotorMAC");
            if (hasSyncFeature)
            {
                hasSyncFeature = await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "MasterMotorSensorIdentifier");
            }
            return hasSyncFeature;
        }
    }
}
