/*
 * Writes a sensor configuration supplied in the parameter to a CoMo sensor. After beginning and
 * authenticating, ExecuteJobAsync maps the configuration to the SDK form with
 * SensorConfigMapperCoMo and sends it. The job ends as successful when the write returns true.
 * Status changes go to the callback, and OnEnd returns the supplied configuration along with the
 * outcome.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class WriteConfigCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Kept so that OnEnd can echo the requested configuration back. It is assigned before
        /// BeginAsync, so it is already set if the job fails at an early step.
        /// </summary>
        private Parameter _parameter;

        public WriteConfigCoMoJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;
            if(await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var mapper = new Utils.SensorConfigMapperCoMo();
                    var config = mapper.Map(parameter?.SensorConfig);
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
        /// Reports support for every sensor type and firmware version.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }
    }
}
