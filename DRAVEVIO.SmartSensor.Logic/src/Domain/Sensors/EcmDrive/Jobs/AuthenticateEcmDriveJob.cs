/*
 * Authenticates an ECM drive by the device ID in the parameter. The base class starts the session,
 * and when that start succeeds the job ends it as successful. The callback is kept in a field so
 * the OnEnd override can later report the outcome and message to it.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Jobs
{
    public class AuthenticateEcmDriveJob : SdkJobEcmDriveBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public AuthenticateEcmDriveJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _callback = callback;

            // If BeginAsync returns false, this method does not call EndAsync.
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                await EndAsync(true);
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            base.OnEnd(device, isSuccessful, message);

            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
