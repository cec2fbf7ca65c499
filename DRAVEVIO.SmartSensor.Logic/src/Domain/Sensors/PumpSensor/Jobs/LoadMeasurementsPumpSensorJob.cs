/*
 * Reads measurements from a pump sensor. It connects, authenticates, decides on a self test,
 * optionally maps a nameplate to restore, and sends one measurements request, ending with success
 * when the read returns non-null. The SDK then reports through the overridden hooks (battery, self
 * test, full result, result up to date). Each hook maps its data into a feature or into the shared
 * _result and forwards it to Callback. _result is created at the start of ExecuteJobAsync, so the
 * result hooks depend on an execution having begun.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class LoadMeasurementsPumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Filled by OnResult or OnResultUpToDate and handed to the callback; replaced on every
        /// execution.
        /// </summary>
        private Result _result;
        /// <summary>
        /// Passed to the measurements mapper each time a full result arrives.
        /// </summary>
        private readonly IDeviceParameters _deviceParameters;

        public LoadMeasurementsPumpSensorJob(ILocalization localization, IPopupManager popup, IDeviceParameters deviceParameters) 
            : base(localization, popup)
        {
            _deviceParameters = deviceParameters;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // A fresh result per run keeps data from an earlier execution out of this run's
            // notifications.
            _result = new Result();

            //Connect the the sensor
            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                //Validate the user's passkey
                if (await AuthenticateAsync())
                {
                    //Check if self test has to be done
                    var selfTestRequired = Parameter.SelfTestRequest
                        && await SensorFeatureUtils.IsSelfTestRequiredAsync(parameter.Asset, "SensorSelfTest");
                    
                    //Build the thresholds nameplate to be restored
                    var builder = new NameplateMapperPumpSensor(); 
                    // Null when there is nothing to restore, so the request carries no nameplate.
                    PumpSensorNameplate nameplateRestore = parameter.NameplateToBeRestored != null
                        ? builder.Map(parameter.NameplateToBeRestored) : null;

                    //Read the measurements from the sensor               
                    var request = new PumpSensorMeasurementsRequest
                    {
                        CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow(),
                        LastMeasurementUnixTimeSeconds = Parameter.LastMeasurementTimestamp,
                        IsSelfTestRequired = selfTestRequired,
                        IsNewSelfTest = true,
                        MeasurementOnDemand = parameter.MeasurementOnDemand,
                        NameplateToBeRestored = nameplateRestore
                    };
                    // The request is built as follows. The self-test flag is true only when the
                    // parameter asks for it and the asset's feature check agrees; && skips the
                    // async check when no self test was asked for. The current time is sent in
                    // milliseconds but the last measurement in seconds. A null response stops the
                    // job without a successful end.
                    if (await ReadMeasurementsAsync(request) != null)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the Callback property rather than the callback argument of ExecuteJobAsync.
        /// </summary>
        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            // Forwards progress text from the SDK unchanged.
            Callback?.OnJobStatusChanged(status);
        }

        /// <summary>
        /// Turns the raw battery voltage into a battery feature for the parameter's asset before
        /// notifying.
        /// </summary>
        public override void OnBatteryRead(float batteryVoltage)
        {
            //Build feature
            var feature = FeatureFactorySmartSensor.BuildBatteryFeature(Parameter.Asset, batteryVoltage);

            //Notify feature
            Callback?.OnBatteryRead(feature);
        }

        public override void OnSelfTestComplete(SmartSensorSelfTest result)
        {
            // A null self-test result is dropped with no notification.
            if (result != null)
            {
                //Build feature
                var feature = FeatureFactorySmartSensor.BuildSelfTestFeature(Parameter.Asset, result);

                //Notify feature
                Callback?.OnSelfTestComplete(feature);
            }           
        }

        /// <summary>
        /// The full-result path fills measurement data, nameplate and firmware version before
        /// notifying.
        /// </summary>
        public override void OnResult(PumpSensorMeasurementsResponse measurements)
        {
            //Map the measurements
            var measurementsMapper = new MeasurementsMapperPumpSensor(_deviceParameters);
            // The device parameters given at construction shape how the raw measurements are
            // mapped for the asset.
            _result.MeasurementData = measurementsMapper.Map(Parameter.Asset, measurements);
            
            var nameplateMapper = new NameplateMapperPumpSensor();
            _result.Nameplate = nameplateMapper.Map(measurements.Nameplate);
            _result.FirmwareVersion = measurements.FirmwareVersion;

            //Notify measurements
            Callback?.OnJobResult(_result);
        }

        /// <summary>
        /// The up-to-date path refreshes only the firmware version and nameplate, so
        /// MeasurementData keeps whatever this execution already set, which is null if OnResult was
        /// not called.
        /// </summary>
        public override void OnResultUpToDate(PumpSensorMeasurementsResponse measurements)
        {
            //Map the measurements
            var nameplateMapper = new NameplateMapperPumpSensor();

            _result.FirmwareVersion = measurements.FirmwareVersion;
            _result.Nameplate = nameplateMapper.Map(measurements.Nameplate);

            //Notify measurements
            Callback?.OnJobResultUpToDate(_result);
        }
    }
}
