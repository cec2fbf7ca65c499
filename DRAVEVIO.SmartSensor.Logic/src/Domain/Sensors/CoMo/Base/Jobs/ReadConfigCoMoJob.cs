/*
 * Reads the current configuration from a CoMo sensor and hands it to the callback as a mapped
 * sensor configuration. ExecuteJobAsync creates a fresh result, then begins, authenticates and
 * reads. It ends the job as successful only when a non-null configuration came back and
 * SensorConfigMapperCoMo has mapped it. Status changes and the final outcome are relayed to the
 * callback, and the outcome goes together with the result.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ReadConfigCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// This is replaced on every run, so OnEnd never passes along an object from an earlier
        /// execution. When the read returns nothing, this job does not assign its SensorConfig.
        /// </summary>
        private Result _result;

        public ReadConfigCoMoJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var config = await ReadConfigAsync();
                    if (config != null)
                    {
                        var mapper = new Utils.SensorConfigMapperCoMo();
                        _result.SensorConfig = mapper.Map(config);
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

        /// <summary>
        /// Reports support for every sensor type and firmware version.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }
    }
}
