/*
 * Reads a smart sensor's tag configuration and reports it mapped to the app's sensor configuration
 * model. ExecuteJobAsync resets the Result, begins a session for the device ID, authenticates and
 * reads the config. When a config is returned, it maps it into the Result and calls
 * EndAsync(true). OnEnd delivers the success flag, message and Result to the callback, and
 * OnStatusChanged relays status text. IsSupportedAsync reports this job as available for any
 * sensor type and firmware version.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{

    public class ReadConfigSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Turns the SmartSensorTagConfig read from the device into the SensorConfig placed in the
        /// Result.
        /// </summary>
        private readonly ISensorConfigMapper<SmartSensorTagConfig> _configMapper;

        /// <summary>
        /// Filled by ExecuteJobAsync and read by OnEnd; SensorConfig stays unset when any step
        /// before mapping fails.
        /// </summary>
        private Result _result;

        #region CTOR -------------------------------------------------------------------------

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="apiInvoker">API controller</param>
        /// <param name="localization">Localization Manager</param>
        /// <param name="popup">Popup Manager</param>
        /// <param name="configMapper">Sensor configuration mapper</param>
        public ReadConfigSmartSensorJob(IApiInvoker apiInvoker,
            ILocalization localization, IPopupManager popup,
            ISensorConfigMapper<SmartSensorTagConfig> configMapper)
            :base(localization, popup)
        {
            this._configMapper = configMapper;
        }

        #endregion

        /// <summary>
        /// Execute ReadConfig job
        /// </summary>
        /// <param name="parameter">Parameter to use</param>
        /// <param name="callback">Callback for result</param>
        protected async override Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Reset on every run so a repeated execution cannot report a previous run's
            // configuration.
            this._result = new Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                var authenticated = await AuthenticateAsync();
                if (authenticated)
                {
                    var config = await ReadConfigAsync();
                    // A null config is treated as a failed read, so EndAsync(true) is skipped.
                    if (config != null)
                    {
                        this._result.SensorConfig = this._configMapper.Map(config);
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
            Callback?.OnEnd(isSuccessful, message, _result);
        }

        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            // Answers true without checking either argument, unlike
            // SetSynchronizationSmartSensorJob, which consults the firmware feature lookup.
            return Task.FromResult(true);
        }
    }
}
