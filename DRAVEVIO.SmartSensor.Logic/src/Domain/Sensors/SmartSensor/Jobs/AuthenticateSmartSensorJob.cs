/*
 * Connects to a sensor and authenticates it, ending the job as successful only when both steps
 * returned true, and reports the outcome through the callback in OnEnd.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
    /// <summary>
    /// Connects to the sensor and checks the given passkey, or the stored one, or the stored AID.
    /// </summary>
    public class AuthenticateSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        public AuthenticateSmartSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                // parameter.Passkey is handed on as given; a false answer stops here without
                // EndAsync(true).
                if (await AuthenticateAsync(parameter.Passkey))
                {
                    await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // OnEnd passes the success flag and message on; with no callback set, nothing is
            // reported.
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
