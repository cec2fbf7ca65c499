/*
 * Writes a nameplate to a smart sensor. The job connects, authenticates, maps the caller's
 * nameplate to the SDK form and writes it, then ends as successful. Each failing step returns
 * before EndAsync(true) is called.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
    public class WriteNameplateSmartSensorJob : SdkJobSmartSensorBase<Contracts.Jobs.WriteNameplate.Parameter, Contracts.Jobs.WriteNameplate.ICallback>, ISdkJob
    {
        public WriteNameplateSmartSensorJob(
            ILocalization localization,
            IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Contracts.Jobs.WriteNameplate.Parameter parameter, ICallback callback = null)
        {
            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            var nameplateMapper = new NameplateMapperSmartSensor();
            var nameplate = nameplateMapper.Map(parameter.Nameplate);

            // A false result stops the job here, so success is reported only after the write has
            // completed.
            if (!await WriteNamplateAsync(nameplate))
            {
                return;
            }

            await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Only the success flag and the message reach the callback; this job has no result
            // object.
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
