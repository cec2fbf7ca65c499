/*
 * Reads the configuration of a pump sensor. It connects, authenticates, reads the raw config, maps
 * it through the injected mapper into _result, and ends with success when a config was returned.
 * Status changes and the final outcome go to Callback, and the end notification always carries
 * _result.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class ReadConfigPumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Converts the raw sensor tag config into the SensorConfig stored in _result.
        /// </summary>
        private readonly ISensorConfigMapper<SmartSensorTagConfig> _configMapper;
        /// <summary>
        /// Recreated per execution and passed to the callback in OnEnd.
        /// </summary>
        private Result _result;

        public ReadConfigPumpSensorJob(IApiInvoker apiInvoker, ILocalization localization, IPopupManager popup, ISensorConfigMapper<SmartSensorTagConfig> configMapper) 
            : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // A fresh result per run; on any failed step SensorConfig stays unset in what OnEnd
            // reports.
            _result = new Result();
            //Connect the sensor
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                //Validate the user's passkey
                if (await AuthenticateAsync())
                {
                    //Read the sensor config properties
                    var config = await ReadConfigAsync();

                    // A null config skips mapping and the successful end.
                    if (config != null)
                    {
                        //Map the data obtained from the sensor
                        _result.SensorConfig = _configMapper.Map(config);
                        await EndAsync(true);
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
            // The result goes out with failures too, so callers must check isSuccessful before
            // trusting SensorConfig.
            Callback?.OnEnd(isSuccessful, message, _result);
        }

        /// <summary>
        /// Returns true for every sensor type and firmware version.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }
    }
}
