/*
 * Loads measurements from a CoMo pump sensor and passes them to the job callback as a Result.
 * ExecuteJobAsync connects, authenticates and sends a measurements request. The SDK answers
 * through OnResult or OnResultUpToDate on this same object, because the job is passed as the
 * listener. Both of those methods fill the _result that ExecuteJobAsync creates at the start of
 * each run.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public class LoadMeasurementsCoMoPumpJob : SdkJobCoMoPumpBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Shared between ExecuteJobAsync and the listener callbacks, and replaced on every run so
        /// that values from an earlier run are not carried over.
        /// </summary>
        private Result _result;
        private readonly IDeviceParameters _deviceParameters;

        public LoadMeasurementsCoMoPumpJob(ILocalization localization, IPopupManager popup, IDeviceParameters deviceParameters) : base(localization, popup)
        {
            _deviceParameters = deviceParameters;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null) 
        {
            _result = new Result();

            // Uses the SensorInfo of the Parameter property rather than of the method argument;
            // each later step runs only if the previous one returned true.
            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync()) 
                {
                    // The last timestamp is in Unix seconds while the current time is in Unix
                    // milliseconds, so the two fields use different units.
                    CoMoMeasurementsRequest request = new CoMoMeasurementsRequest
                    {
                        LastMeasurementUnixTimeSeconds = parameter.LastMeasurementTimestamp,
						CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow()
                    };

                    // A null response stops here without calling EndAsync(true).
                    if (await ReadMeasurementsAsync(request) != null) 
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
        /// New data arrived: measurements are mapped against Parameter.Asset using the device
        /// parameters, then nameplate and firmware are added.
        /// </summary>
        public override void OnResult(CoMoPumpMeasurementsResponse measurements) 
        {
            var measurementsMapper = new MeasurementsMapperCoMoPump(_deviceParameters);
            _result.MeasurementData = measurementsMapper.Map(Parameter.Asset, measurements);

            var nameplateMapper = new NameplateMapperCoMoPump();
            _result.Nameplate = nameplateMapper.Map(measurements.Nameplate);
            _result.FirmwareVersion = measurements.FirmwareVersion;

            Callback?.OnJobResult(_result);
        }

        /// <summary>
        /// Nothing newer than the requested timestamp: only nameplate and firmware are filled and
        /// MeasurementData is not assigned.
        /// </summary>
        public override void OnResultUpToDate(CoMoPumpMeasurementsResponse measurements) 
        {
            var nameplateMapper = new NameplateMapperCoMoPump();
            _result.Nameplate = nameplateMapper.Map(measurements.Nameplate);
            _result.FirmwareVersion = measurements.FirmwareVersion;
            Callback?.OnJobResultUpToDate(_result);
        }
    }
}
