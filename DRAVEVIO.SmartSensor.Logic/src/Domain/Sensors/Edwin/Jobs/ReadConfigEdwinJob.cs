/*
 * Reads an Edwin sensor's configuration and returns it through the callback. ExecuteJobAsync opens
 * the session, authenticates and reads the raw settings. The injected mapper turns those settings
 * into _result.SensorConfig, and OnEnd passes _result to the callback together with the success
 * flag and message.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;
using ICallback = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig.ICallback;
using ISdkJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig.ISdkJob;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class ReadConfigEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        #region Private Fields

        private readonly ISensorConfigMapper<EdwinSettings> _configMapper;
        /// <summary>
        /// Recreated on every run; if OnEnd fires before mapping has happened, it reports a Result
        /// without a SensorConfig.
        /// </summary>
        private Result _result;

        #endregion


        #region Constructor(s)

        public ReadConfigEdwinJob(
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
            _result = new Result();
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var settings = await ReadSettingsAsync();
                    // EndAsync(true) comes after mapping, so the config is already in _result when
                    // OnEnd hands it to the callback. Null settings skip both steps.
                    if (settings != null)
                    {
                        _result.SensorConfig = _configMapper.Map(settings);
                        await EndAsync(true);
                    }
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
            Callback?.OnEnd(isSuccessful, message, _result);
        }

        #endregion



        /// <summary>
        /// Support depends on SensorFeatureUtils finding the EnableWriteSensorConfig feature for
        /// the given sensor type and firmware version.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return await SensorFeatureUtils.HasFeatureAsync(
                sensorTypeKey.SensorType, firmwareVersion, "EnableWriteSensorConfig"
            );
        }
    }
}
