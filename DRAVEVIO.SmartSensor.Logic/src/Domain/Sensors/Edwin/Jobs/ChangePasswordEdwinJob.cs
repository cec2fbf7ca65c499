/*
 * Changes the passkey of an Edwin sensor. After BeginAsync connects, the old and new passkeys are
 * parsed into numbers and sent in one reset-authentication request, and EndAsync closes the job
 * only when that request succeeds. The result reaches the caller through OnEnd, using the callback
 * stored at the start.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangePassword;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class ChangePasswordEdwinJob
        : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public ChangePasswordEdwinJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        public string GetDefaultPasskey()
        {
            return "0000";
        }

        /// <summary>
        /// Reports that this sensor type has no AID support.
        /// </summary>
        public bool IsAidSupported()
        {
            return false;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _callback = callback;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                // ushort.Parse throws for text that is not a whole number from 0 to 65535, such as
                // "70000" or "12a4". Such input aborts the job after the connection has already
                // begun.
                EdwinChangePassKey oChangePassKey = new EdwinChangePassKey
                {
                    OldPassKey = ushort.Parse(parameter.OldPassword),
                    NewPassKey = ushort.Parse(parameter.NewPassword),
                };
                
                if (await AuthenticateResetAsync(oChangePassKey))
                {
                    await EndAsync(true, null, false, DispatchEndEvent.Default);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
