/*
 * Writes a configuration to a pump sensor. It connects and authenticates, maps the requested
 * config to a SmartSensorTagConfig through the injected mapper, writes it, and then ends
 * successfully. Status changes are forwarded to the callback. At the end, the callback receives
 * the success flag, the message and the config from the parameter, not the mapped tag config.
 */
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class WriteConfigPumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly ISensorConfigMapper<SmartSensorTagConfig> _configMapper;

        /// <summary>
        /// Kept so that OnEnd can echo back the SensorConfig that was requested.
        /// </summary>
        private Parameter _parameter;

        public WriteConfigPumpSensorJob(
            IApiInvoker apiInvoker,
            ILocalization localization,
            IPopupManager popup,
            ISensorConfigMapper<SmartSensorTagConfig> configMapper)
            : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;

            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            // The mapped tag config is what goes to the sensor, and the original config stays in
            // _parameter for reporting.
            SmartSensorTagConfig tagConfig = _configMapper.Map(parameter?.SensorConfig);

            // A failed write returns without EndAsync(true).
            if (!await WriteConfigAsync(tagConfig))
            {
                return;
            }

            await EndAsync(true);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The config reported here is the one that was requested, not one read back from the
            // sensor.
            Callback?.OnEnd(isSuccessful, message, _parameter.SensorConfig);
        }

        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            // Reports support for every sensor type and firmware version, and completes
            // synchronously.
            return Task.FromResult(true);//Not resource based on smartsensor
        }
    }
}
