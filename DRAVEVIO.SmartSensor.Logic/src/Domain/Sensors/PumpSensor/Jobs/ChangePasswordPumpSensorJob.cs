/*
 * Changes a pump sensor's passkey through the connectivity SDK. ExecuteJobAsync opens a session
 * with BeginAsync on the device ID, then sends the old and new passkeys as numbers with
 * AuthenticateResetAsync. It calls EndAsync(true) only when both steps return true. The outcome of
 * the job reaches the optional callback through OnEnd.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangePassword;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    /// <summary>
    /// Replaces the pump sensor's passkey; the sensor answers with a new AID, which reaches the
    /// callback through OnAidGenerated.
    /// </summary>
    public class ChangePasswordPumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        public ChangePasswordPumpSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        /// <summary>
        /// A sensor out of the factory has passkey 0, entered as four digits.
        /// </summary>
        public string GetDefaultPasskey()
        {
            // Kept as text, like the passkeys in Parameter; ExecuteJobAsync parses "0000" to 0.
            return "0000";
        }

        public bool IsAidSupported()
        {
            return true;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                // Text passkeys are parsed and narrowed to short, e.g. "1234" becomes 1234.
                var passwords = new AuthenticateResetRequest
                {
                    OldPassword = (short)ParseUtils.ParseInt(parameter.OldPassword),
                    NewPassword = (short)ParseUtils.ParseInt(parameter.NewPassword)
                };

                if (await AuthenticateResetAsync(passwords))
                {
                    await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Only the outcome and message are passed on, and nothing is called when there is no
            // callback.
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
