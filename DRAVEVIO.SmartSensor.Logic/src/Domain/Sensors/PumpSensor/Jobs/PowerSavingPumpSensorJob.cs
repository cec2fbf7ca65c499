/*
 * Writes power-saving settings to a pump sensor. It connects, authenticates, writes the current
 * time, sets the time zone from the parameter's UTC offset, and then writes the mapped
 * power-saving config. Each step runs only if the one before returned true, and a successful end
 * is requested only after the config write succeeds.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.PowerSaving;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class PowerSavingPumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        public PowerSavingPumpSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            //Connect the the sensor
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                //Validate the user's passkey
                if (await AuthenticateAsync())
                {
                    //Update the time in the sensor
                    if (await WriteTimeAsync())
                    {
                        //Update the time zone in the sensor
                        if (await SetTimeZoneAsync(parameter.UtcOffset))
                        {
                            //Write the new config to the sensor
                            var configMapper = new PowerSavingConfigMapperSmartSensor();
                            // Converts the parameter's power-saving config into the form that
                            // SetPowerSavingConfigAsync takes.
                            var config = configMapper.Map(parameter.PowerSavingConfig);
                            // If this write fails, no successful end is requested even though the
                            // time and time zone were already written.
                            if (await SetPowerSavingConfigAsync(config))
                            {
                                await EndAsync(true);
                            }
                        }
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Uses the Callback property rather than the callback argument of ExecuteJobAsync.
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
