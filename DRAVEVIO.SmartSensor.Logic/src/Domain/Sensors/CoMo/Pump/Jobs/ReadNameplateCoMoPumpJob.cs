/*
 * Reads the firmware version and nameplate from a CoMo pump sensor. ExecuteJobAsync runs begin,
 * authenticate, write time, read firmware and read nameplate in order, each only after the
 * previous one succeeded. It then maps the nameplate into the Result and ends as successful. OnEnd
 * hands that Result, with whatever has been filled so far, to the callback.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils;
using System;
using System.Threading.Tasks;


namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public class ReadNameplateCoMoPumpJob : SdkJobCoMoPumpBase<Parameter, ICallback>, ISdkJob
    {
        private Result _result;

        public ReadNameplateCoMoPumpJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null) 
        {
            _result = new Result();
            // Set before connecting, so the result passed to OnEnd carries the device ID even if a
            // later step fails.
            _result.DeviceId = parameter.SensorInfo.DeviceID;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync()) 
                {
                    if (await WriteTimeAsync()) 
                    {
                        _result.Firmware = await ReadFirmwareAsync();
                        // A null or empty firmware string stops the chain before the nameplate is
                        // read.
                        if (!String.IsNullOrEmpty(_result.Firmware)) 
                        {
                            CoMoPumpNameplate nameplate = await ReadNameplateAsync();
                            if (nameplate != null) 
                            {
                                var mapper = new NameplateMapperCoMoPump();
                                // Converts the SDK nameplate into the form the Result carries.
                                _result.Nameplate = mapper.Map(nameplate);

                                await EndAsync(true);
                            }
                        }
                    }
                }
            }
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, false, message, _result);
        }
    }
}
