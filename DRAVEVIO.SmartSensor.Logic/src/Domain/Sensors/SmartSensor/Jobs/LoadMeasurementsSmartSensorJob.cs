/*
 * Reads measurements from a smart sensor and passes the mapped results to the caller's callback.
 * ExecuteJobAsync connects, authenticates and sends one measurements request that carries the self
 * test flag, the nameplate to restore and the speed RMS calibration. The sensor connection then
 * reports back through the overridden handlers, which fill the shared _result and forward it.
 * _result is created at the start of each run, so the result handlers depend on ExecuteJobAsync
 * having run first.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
    public class LoadMeasurementsSmartSensorJob : SdkJobSmartSensorBase<Contracts.Jobs.LoadMeasurements.Parameter, Contracts.Jobs.LoadMeasurements.ICallback>, ISdkJob
    {
        /// <summary>
        /// Shared between ExecuteJobAsync and the result handlers; OnResult and OnResultUpToDate
        /// write into this one instance and pass it to the callback.
        /// </summary>
        private Contracts.Jobs.LoadMeasurements.Result _result;

        /// <summary>
        /// Handed to a new measurements mapper each time a result arrives.
        /// </summary>
        private readonly IDeviceParameters _deviceParameters;

        public LoadMeasurementsSmartSensorJob(
            ILocalization localization,
            IPopupManager popup,
            IDeviceParameters deviceParameters)
            : base(localization, popup)
        {
            _deviceParameters = deviceParameters;
        }

        protected override async Task ExecuteJobAsync(Contracts.Jobs.LoadMeasurements.Parameter parameter, ICallback callback = null)
        {
            _result = new Contracts.Jobs.LoadMeasurements.Result();

            // BeginAsync and AuthenticateAsync return false on failure, and the job then stops
            // without sending any request.
            if (!await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            // A self test is requested only when the caller asked for one and the asset's
            // SensorSelfTest feature says it is required; the short-circuit skips the async check
            // when the caller did not ask.
            var isSelfTestRequired = Parameter.SelfTestRequest && await Logic.Utils.SensorFeatureUtils.IsSelfTestRequiredAsync(parameter.Asset, "SensorSelfTest");
            var nameplateMapper = new NameplateMapperSmartSensor();

            // With no nameplate to restore, the request carries a null nameplate.
            var nameplate = (parameter.NameplateToBeRestored != null)
                ? nameplateMapper.Map(parameter.NameplateToBeRestored)
                : null;
            // The request holds the current time in epoch milliseconds and the last measurement
            // timestamp as given; SpeedMagRMSToBeWritten is null unless both calibration features
            // exist on the asset.
            var request = new SmartSensorMeasurementsRequest()
            {
                CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow(),
                LastMeasurementUnixTimeSeconds = Parameter.LastMeasurementTimestamp,
                IsSelfTestRequired = isSelfTestRequired,
                IsNewSelfTest = true,
                MeasurementOnDemand = parameter.MeasurementOnDemand,
                NameplateToBeRestored = nameplate,
                SpeedMagRMSToBeWritten = GetSlopeAndOffset(parameter.Asset)
            };

            // We don't need the return as we get the response inside the callback
            if (await ReadMeasurementsAsync(request) == null)
            {
                return;
            }

            // Reached only when reading returned a non-null response; the job is then ended as
            // successful.
            await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnJobStatusChanged(status);
        }

        public override void OnBatteryRead(float batteryVoltage)
        {
            // The voltage is wrapped into a battery feature for the parameter's asset before it
            // reaches the callback.
            var batteryFeature = FeatureFactorySmartSensor.BuildBatteryFeature(Parameter.Asset, batteryVoltage);
            Callback?.OnBatteryRead(batteryFeature);
        }

        public override void OnSelfTestComplete(SmartSensorSelfTest result)
        {
            // A null self test result is dropped and the callback is not called.
            if (result == null)
            {
                return;
            }

            var selfTestFeature = FeatureFactorySmartSensor.BuildSelfTestFeature(Parameter.Asset, result);
            Callback?.OnSelfTestComplete(selfTestFeature);
        }

        public override void OnResult(SmartSensorMeasurementsResponse measurements)
        {
            var measurementsMapper = new MeasurementsMapperSmartSensor(_deviceParameters);
            // The mapper needs the asset to turn the raw sensor response into measurement data.
            _result.MeasurementData = measurementsMapper.Map(Parameter.Asset, measurements);

            var nameplateMapper = new NameplateMapperSmartSensor();
            _result.Nameplate = nameplateMapper.Map(measurements.Nameplate);

            _result.FirmwareVersion = measurements.FirmwareVersion;
            Callback?.OnJobResult(_result);
        }

        /// <summary>
        /// Unlike OnResult, this leaves MeasurementData unset, so the callback receives only the
        /// firmware version and the nameplate.
        /// </summary>
        public override void OnResultUpToDate(SmartSensorMeasurementsResponse measurements)
        {
            var nameplateMapper = new NameplateMapperSmartSensor();
            _result.FirmwareVersion = measurements.FirmwareVersion;
            _result.Nameplate = nameplateMapper.Map(measurements.Nameplate);
            Callback?.OnJobResultUpToDate(_result);
        }

        private SmartSensorSpeedMagRMS GetSlopeAndOffset(AssetExtendedResponse asset)
        {
            // Both features are looked up by exact key, and the first match wins; a null asset,
            // Sensor or Features makes the lookup null.
            var assetRMSSpeedSlope = asset?.Sensor?.Features?.FirstOrDefault(p => p.FeatureKey.Equals("RMSSpeedSlope"));
            var assetRMSSpeedOffset = asset?.Sensor?.Features?.FirstOrDefault(p => p.FeatureKey.Equals("RMSSpeedOffset"));
            
            // Calibration is sent only as a pair: if either feature is missing, null is returned
            // and nothing is written. Values are parsed from their string form, so "1.5" and "0.2"
            // give slope 1.5 and offset 0.2.
            if (assetRMSSpeedSlope != null && assetRMSSpeedOffset != null)
            {
                return new SmartSensorSpeedMagRMS()
                {
                    SpeedMagRMSOffset = ParseUtils.ParseFloat(assetRMSSpeedOffset.FeatureValue.ToString()),
                    SpeedMagRMSSlope = ParseUtils.ParseFloat(assetRMSSpeedSlope.FeatureValue.ToString())
                };
            }

            return null;
        }
    }
}
