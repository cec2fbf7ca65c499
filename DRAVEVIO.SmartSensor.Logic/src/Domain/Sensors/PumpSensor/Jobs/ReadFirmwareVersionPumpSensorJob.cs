/*
 * Reads a pump sensor's firmware version through a connect, authenticate and read chain, then
 * reports it to the caller's callback. The version is kept in a field so that OnEnd can pass it
 * along with the outcome and message.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class ReadFirmwareVersionPumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Filled by the read step and read back in OnEnd; it stays null until a read sets it.
        /// </summary>
        private string _firmwareVersion;

        public ReadFirmwareVersionPumpSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Connect, authenticate, then read; a null firmware string stops the job before
            // success.
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                // No passkey is passed here, unlike the authenticate job, which passes the user's
                // passkey.
                if (await AuthenticateAsync())
                {
                    _firmwareVersion = await ReadFirmwareAsync();
                    if (_firmwareVersion != null)
                    {
                        // Success is reported only after a non-null version is stored, so the
                        // successful end from here carries a version.
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // After a failure the version may be null.
            Callback?.OnEnd(isSuccessful, message, _firmwareVersion);
        }
    }
}
