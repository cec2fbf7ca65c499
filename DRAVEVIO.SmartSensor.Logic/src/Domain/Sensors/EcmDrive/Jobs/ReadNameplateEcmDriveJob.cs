/*
 * Reads an ECM drive sensor's nameplate after first setting its clock. ExecuteJobAsync starts the
 * session, writes the current UTC time, reads the nameplate, maps it and ends the job
 * successfully, returning early at each step that fails. OnEnd sends the shared Result to the
 * callback, always with noNameplateSet false.
 */
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Utils;

using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Jobs
{
    public class ReadNameplateEcmDriveJob : SdkJobEcmDriveBase<Parameter, ICallback>, ReadNameplate.ISdkJob
    {
        private Result _result;

        public ReadNameplateEcmDriveJob(IApiInvoker apiInvoker, ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();
            // The device ID is set before any step can fail, so the Result carries it whatever the
            // outcome.
            _result.DeviceId = parameter.SensorInfo.DeviceID;
            if(!(await BeginAsync(parameter.SensorInfo.DeviceID)))
            {
                return;
            }

            // Timestamp is the current UTC epoch seconds cast to int; MeasurementPeriod is a fixed
            // value.
            TimeWriteRequest request = new TimeWriteRequest()
            {
                Timestamp = (int)DateUtils.GetUtcEpochSecondsNow(),
                MeasurementPeriod = 3600
            };

            var resultSetTime = await WriteRTCAsync(request);
            // A failed clock write stops the job before the nameplate is read.
            if (!resultSetTime)
            {
                return;
            }

            var nameplate = await ReadNameplateAsync();
            // Firmware comes from the nameplate's SoftwareVersion and stays null if no nameplate
            // was read.
            _result.Firmware = nameplate?.SoftwareVersion;

            // Without a nameplate, the job returns without calling EndAsync here.
            if (nameplate != null)
            {
                NameplateMapperEcmDrive mapper = new NameplateMapperEcmDrive();

                _result.Nameplate = mapper.Map(nameplate);

                await EndAsync(true);
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // This job always passes noNameplateSet as false.
            Callback?.OnEnd(isSuccessful, false, message, _result);
        }
    }
}
