/*
 * Downloads measurements from a CoMo motor sensor. It connects and authenticates, then requests
 * measurements newer than the last stored timestamp. The SDK reports back through listener methods
 * overridden here. OnResult maps the measurements, nameplate and firmware into the shared _result
 * and passes it on. OnResultUpToDate fills in only the nameplate and firmware. OnBatteryRead
 * forwards a battery feature. ExecuteJobAsync has to create _result before these listeners run,
 * because they write into it.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public class LoadMeasurementsCoMoMotorJob
        : SdkJobCoMoMotorBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Replaced at the start of each run and then filled in by the listener callbacks.
        /// </summary>
        private Result _result;

        private readonly IDeviceParameters _deviceParameters;

        public LoadMeasurementsCoMoMotorJob(ILocalization localization, IPopupManager popup, IDeviceParameters deviceParameters)
            : base(localization, popup)
        {
            _deviceParameters = deviceParameters;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();

            // Each step runs only when the one before it returned true. EndAsync(true) is reached
            // only when the measurement response is non-null.
            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // The field names mark the last timestamp as Unix seconds and the current UTC
                    // time as milliseconds since the epoch.
                    var requestModel = new CoMoMeasurementsRequest()
                    {
                        LastMeasurementUnixTimeSeconds = parameter.LastMeasurementTimestamp,
                        CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow()
                    };

                    var measurementsResponse = await ReadMeasurementsAsync(requestModel);
                    if (measurementsResponse != null)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnJobStatusChanged(status);
        }

        /// <summary>
        /// Builds a battery feature for the job's asset from the voltage and hands it to the
        /// callback.
        /// </summary>
        public override void OnBatteryRead(float batteryVoltage)
        {
            SensorFeatureRequest feature = FeatureFactorySmartSensor.BuildBatteryFeature(Parameter.Asset, batteryVoltage);

            Callback?.OnBatteryRead(feature);
        }

        /// <summary>
        /// Sets the measurement data, nameplate and firmware on _result before delivering it, so
        /// the callback gets all three at once. The measurement mapper needs the device parameters
        /// injected into this job.
        /// </summary>
        public override void OnResult(CoMoMotorMeasurementsResponse measurements)
        {
            var measurementMapper = new MeasurementsMapperCoMoMotor(_deviceParameters);
            _result.MeasurementData = measurementMapper.Map(Parameter.Asset, measurements);

            var nameplateMapper = new NameplateMapperCoMoMotor();
            _result.Nameplate = nameplateMapper.Map(measurements.Nameplate);
            _result.FirmwareVersion = measurements.FirmwareVersion;

            Callback?.OnJobResult(_result);
        }

        /// <summary>
        /// MeasurementData is not set here, so it keeps whatever the fresh Result was created with;
        /// only the nameplate and firmware are refreshed.
        /// </summary>
        public override void OnResultUpToDate(CoMoMotorMeasurementsResponse measurements)
        {
            var nameplateMapper = new NameplateMapperCoMoMotor();
            _result.Nameplate = nameplateMapper.Map(measurements.Nameplate);
            _result.FirmwareVersion = measurements.FirmwareVersion;

            Callback?.OnJobResultUpToDate(_result);
        }
    }
}
