/*
 * Writes a configuration to a smart sensor device: it connects by device ID, authenticates, maps
 * the parameter's sensor config to a SmartSensorTagConfig and writes it, ending the session as
 * successful only after the write succeeds. Status and end events from the base class are passed
 * on to the job's callback.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
    public class WriteConfigSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>,
        ISdkJob
    {
        private readonly ISensorConfigMapper<SmartSensorTagConfig> _configMapper;
        /// <summary>
        /// Kept from ExecuteJobAsync so OnEnd can hand the same sensor config back to the callback;
        /// OnEnd dereferences it, so it must be set before any end event fires.
        /// </summary>
        private Parameter _parameter;

        public WriteConfigSmartSensorJob(IApiInvoker apiInvoker,
                                         ILocalization localization,
                                         IPopupManager popup,
                                         ISensorConfigMapper<SmartSensorTagConfig> configMapper) : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;

            // Each step runs only when the previous one returned true, and EndAsync is called here
            // only after a successful write.
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    SmartSensorTagConfig config = _configMapper.Map(parameter?.SensorConfig);

                    if (await WriteConfigAsync(config))
                    {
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
            Callback?.OnEnd(isSuccessful, message, _parameter.SensorConfig);
        }

        /// <summary>
        /// Reports every sensor type and firmware version as supported.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }
    }
}
