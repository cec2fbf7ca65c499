/*
 * Writes an app-side sensor config to the sensor. ExecuteJobAsync connects, authenticates,
 * converts the requested config into sensor settings through the injected mapper, and writes them.
 * It calls EndAsync(true) only when the write reports success. The base-class hooks forward status
 * changes and the job's end to the callback. OnEnd returns the config taken from the stored
 * parameter. IsSupportedAsync is a separate feature-flag check that does not touch the connection.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.Parameter;
using ICallback = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ICallback;
using ISdkJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    /// <summary>
    /// Maps the app's config into sensor settings and writes them to the sensor.
    /// </summary>
    public class WriteConfigEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        #region Private Fields

        /// <summary>
        /// Converts the app's config model into sensor settings; this job uses it only in that
        /// direction.
        /// </summary>
        private readonly ISensorConfigMapper<EdwinSettings> _configMapper;
        /// <summary>
        /// Holds the parameter of the latest run, and a later run on the same instance replaces it.
        /// </summary>
        private Parameter _parameter;

        #endregion



        #region Constructor(s)

        public WriteConfigEdwinJob(
            ILocalization localization,
            IPopupManager popup,
            ISensorConfigMapper<EdwinSettings> configMapper
        ) : base(
            localization,
            popup
        )
        {
            _configMapper = configMapper;
        }

        #endregion



        #region Protected Methods

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = default)
        {
            // Kept so OnEnd can echo back the config that was asked to be written.
            _parameter = parameter;
            // A false result from connecting skips every later step.
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // Mapping happens only after authentication, so nothing is converted when the
                    // connection fails.
                    EdwinSettings edwinSettings = _configMapper.Map(parameter?.SensorConfig);
                    // When the write returns false, EndAsync is not called here, and ending the
                    // job is left to the base class.
                    if (await WriteSettingsAsync(edwinSettings))
                        await EndAsync(true);
                }
            }
        }

        #endregion

        #region SdkJobBase<Parameter,ICallback> implementation

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // Reports the requested config, not one read back from the sensor.
            Callback?.OnEnd(isSuccessful, message, _parameter.SensorConfig);
        }

        #endregion
        
        /// <summary>
        /// Checks the same flag as the read-config job, so reading and writing are enabled together
        /// for a given sensor type and firmware.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return await SensorFeatureUtils.HasFeatureAsync(
                sensorTypeKey.SensorType, firmwareVersion, "EnableWriteSensorConfig"
            );
        }
    }
}
