/*
 * Runs pump-sensor authentication as a job: it connects to the sensor by device ID, checks the
 * passkey given in the parameter, and ends with success only when both steps succeed. The callback
 * argument is kept in a field so that the later end notification can reach it after the base class
 * has handled the end.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class AuthenticatePumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public AuthenticatePumpSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Stored because OnEnd runs outside this method and has no other way to reach the
            // caller's callback.
            _callback = callback;

            //Connect the the sensor
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                //Validate the user's passkey
                if (await AuthenticateAsync(parameter.Passkey))
                {
                    // Reached only when connecting and the passkey check both return true; if
                    // either fails, no successful end is requested here.
                    await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The base end handling runs first, then the caller is told the outcome and message.
            base.OnEnd(device, isSuccessful, message);

            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
