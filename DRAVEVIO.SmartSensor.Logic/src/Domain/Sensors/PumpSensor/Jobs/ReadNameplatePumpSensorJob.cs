/*
 * Reads the nameplate of a pump sensor. It connects, authenticates, writes the current time, and
 * reads the nameplate. On a non-null response it maps the nameplate and firmware version into
 * _result and ends with success. A separate SDK hook records when the sensor reports that no
 * nameplate is set, and that flag is passed to the callback together with the result at the end.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class ReadNameplatePumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Holds the device ID, mapped nameplate and firmware version that are sent in OnEnd.
        /// </summary>
        private Result _result;
        /// <summary>
        /// Set to true only by OnNoNameplateSet and passed to the callback in OnEnd.
        /// </summary>
        private bool _noNameplateSet;


        public ReadNameplatePumpSensorJob(IApiInvoker apiInvoker, ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // The device ID is set before connecting, so OnEnd identifies the sensor even when a
            // later step fails.
            _result = new Result();
            _result.DeviceId = parameter.SensorInfo.DeviceID;

            //Connect the the sensor
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                //Validate the user's passkey
                if (await AuthenticateAsync())
                {
                    //Update the time in the sensor
                    if (await WriteTimeAsync())
                    {
                        //Read the nameplate from the sensor
                        var request = new PumpSensorNameplateReadRequest();
                        var nameplate = await ReadNameplateAsync(request);
                        // A null nameplate skips mapping and the successful end, leaving only
                        // DeviceId in the result.
                        if (nameplate != null)
                        {
                            //Map the nameplate
                            var nameplateMapper = new NameplateMapperPumpSensor();
                            _result.Nameplate = nameplateMapper.Map(nameplate);
                            // The firmware version comes from the same nameplate response.
                            _result.Firmware = nameplate.FirmwareVersion;
                            await EndAsync(true);
                        }
                    }
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Sends the success flag, the no-nameplate flag, the message and the partly or fully
            // filled result.
            Callback?.OnEnd(isSuccessful, _noNameplateSet, message, _result);
        }

        /// <summary>
        /// Only records that no nameplate is set; the nameplate argument is not used.
        /// </summary>
        public override void OnNoNameplateSet(PumpSensorNameplate nameplate)
        {
            _noNameplateSet = true;
        }
    }
}
