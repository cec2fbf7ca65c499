/*
 * Runs an authentication job against an Edwin sensor: connect with BeginAsync, authenticate with
 * the supplied passkey, then finish with EndAsync, stopping at the first step that returns false.
 * The caller hears about completion and the passkey through the callback saved at the start,
 * because the base class later calls OnEnd and OnAuthenticateSuccess without it.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class AuthenticateEdwinJob
        : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public AuthenticateEdwinJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Saved before any await so that the overrides below can reach it when the base class
            // calls them.
            _callback = callback;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync(parameter.Passkey))
                {
                    await EndAsync(true, null, false, DispatchEndEvent.Default);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            base.OnEnd(device, isSuccessful, message);
            // Base handling runs first, then the caller is told the outcome.
            _callback?.OnJobEnd(isSuccessful, message);
        }

        /// <summary>
        /// Passes the sensor's stored authentication passkey to the caller, and only when one is
        /// present.
        /// </summary>
        public override void OnAuthenticateSuccess(byte[] aesKey)
        {
            if (Parameter?.SensorInfo?.AuthenticationPassKey != null)
            {
                _callback?.OnAidGenerated(Parameter.SensorInfo.AuthenticationPassKey);
            }
        }
    }
}
