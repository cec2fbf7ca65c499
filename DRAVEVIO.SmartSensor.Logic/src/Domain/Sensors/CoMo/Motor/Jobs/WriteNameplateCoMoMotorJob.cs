/*
 * Writes a nameplate to a CoMo motor sensor. After connecting and authenticating it converts the
 * app nameplate data back into the SDK motor nameplate and sends it. The job ends successfully
 * only when the write returns true, and OnEnd forwards the outcome to the callback.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public class WriteNameplateCoMoMotorJob : SdkJobCoMoMotorBase<Parameter, ICallback>, ISdkJob
    {
        public WriteNameplateCoMoMotorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected async override Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var nameplateMapper = new NameplateMapperCoMoMotor();
                    // When the nameplate data's SensorData holds a CoMoMotorNameplate, the mapper
                    // updates that object, so fields with no matching property keep the values
                    // read earlier.
                    var nameplate = nameplateMapper.Map(parameter.Nameplate) as CoMoMotorNameplate;
                    if (await WriteNamplateAsync(nameplate))
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
