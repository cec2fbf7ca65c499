/*
 * Loads measurements newer than a given timestamp from an ECM drive sensor and hands them to the
 * caller's callback. ExecuteJobAsync opens the session and then asks the base for measurements.
 * The SDK answers through OnResult, which either maps the records into the Result or reports the
 * data as up to date, and the job is ended here only when the read returned a response. Status and
 * end events from the base are forwarded to the callback.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Jobs
{
    public class LoadMeasurementsEcmDriveJob : SdkJobEcmDriveBase<Parameter, ICallback>, LoadMeasurements.ISdkJob
    {
        /// <summary>
        /// Recreated at the start of each run and filled in OnResult, which the SDK calls as
        /// listener during the read.
        /// </summary>
        private Result _result;

        private readonly IDeviceParameters _deviceParameters;

        public LoadMeasurementsEcmDriveJob(ILocalization localization, IPopupManager popup, IDeviceParameters deviceParameters) : base(localization, popup)
        {
            _deviceParameters = deviceParameters;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();
            // If the session cannot be started, the job returns without calling EndAsync.
            if (!(await BeginAsync(Parameter.SensorInfo.DeviceID)))
            {
                return;
            }

            var measurements = await ReadMeasurementsAsync((uint)parameter.LastMeasurementTimestamp);

            // A null response ends nothing here; EndAsync(true) is reached only when the read
            // produced a response.
            if (measurements != null)
            {
                await EndAsync(true);
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnJobStatusChanged(status);
        }

        public override void OnResult(EcmDriveMeasurementsResponse measurements)
        {
            // An empty record list still reaches the callback, as OnJobResultUpToDate, with a
            // Result that this method leaves unfilled.
            if (measurements.Records.Any())
            {
                // The mapper gets the injected device parameters, which are stored only for this
                // use.
                var mapper = new MeasurementMapperEcmDrive(_deviceParameters);
                _result.MeasurementData = mapper.Map(Parameter.Asset, measurements);

                Callback?.OnJobResult(_result);
            }
            else
            {
                Callback?.OnJobResultUpToDate(_result);
            }
        }
    }
}
