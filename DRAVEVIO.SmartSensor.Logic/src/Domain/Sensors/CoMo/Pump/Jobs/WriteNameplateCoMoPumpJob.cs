/*
 * Writes a nameplate to a CoMo pump sensor. After begin and authenticate, the parameter's
 * nameplate is mapped into the SDK's CoMoPumpNameplate and sent. The session ends as successful
 * only if the write returns true, and OnEnd forwards success and message to the callback.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils;
using System.Threading.Tasks;


namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public class WriteNameplateCoMoPumpJob : SdkJobCoMoPumpBase<Parameter, ICallback>, ISdkJob
    {
        public WriteNameplateCoMoPumpJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null) 
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync()) 
                {
                    var mapper = new NameplateMapperCoMoPump();
                    // Same mapper type as the read jobs, used here in the other direction, from
                    // the parameter's nameplate to the SDK model.
                    CoMoPumpNameplate nameplate = mapper.Map(parameter.Nameplate);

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
