/*
 * Writes a pump sensor nameplate. After connecting and authenticating, it maps the parameter's UI
 * nameplate to the SDK model, wraps it in a write request and sends it. The job ends successfully
 * only if every step succeeds, and OnEnd reports just the outcome and message, with no result
 * object.
 */
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class WriteNameplatePumpSensorJob
        : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        public WriteNameplatePumpSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            // Map nameplate from UI model to DM/SDK Model
            var nameplateMapper = new NameplateMapperPumpSensor();
            // Mapping happens only after authentication, so a mapping failure still leaves a
            // connected session.
            PumpSensorNameplate nameplate = nameplateMapper.Map(parameter.Nameplate);

            // The request carries only the mapped model, and a new mapper is created on each run,
            // so no mapping state carries over between runs.
            var request = new PumpSensorNameplateWriteRequest
            {
                NameplateModel = nameplate
            };

            // Write nameplate
            if (!await WriteNamplateAsync(request))
            {
                return;
            }

            // Reached only after the write call returned true; each earlier failure returns before
            // this line.
            await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The callback is optional; when none is set, the outcome is not reported.
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
