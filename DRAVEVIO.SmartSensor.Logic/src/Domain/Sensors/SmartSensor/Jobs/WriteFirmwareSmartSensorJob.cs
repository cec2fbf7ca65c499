/*
 * Flashes firmware onto a smart sensor: it connects by device ID, authenticates, decodes the
 * Base64 firmware from the Parameter property and passes it to UpdateFirmwareAsync. Progress and
 * stage notifications from the base class become state changes and whole-percent progress on the
 * job's callback. The session ends as successful two seconds after the update-complete
 * notification.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
    public class WriteFirmwareSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>,
        ISdkJob
    {
        /// <summary>
        /// Last percentage sent to the callback; it starts at 0, so a 0% progress report is never
        /// forwarded.
        /// </summary>
        private int _lastProgress;

        public WriteFirmwareSmartSensorJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            Callback?.OnJobFirmwareUpdateStateChanged(State.Connecting);

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    Callback?.OnJobFirmwareUpdateStateChanged(State.Flushing);

                    // Convert.FromBase64String throws FormatException when the content is not
                    // valid Base64, so no update is started.
                    byte[] firmwareContent = Convert.FromBase64String(Parameter.FirmwareContent);

                    var firmware = new SmartSensorFirmware
                    {
                        FileContent = firmwareContent
                    };

                    await UpdateFirmwareAsync(firmware);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }

        public override void OnFirmwareProgress(int current, int total)
        {
            // Truncates to a whole percent: current 37 of total 200 gives 18.5, reported as 18.
            var progress = (int)(((double)current / (double)total) * 100);

            // Repeated values are dropped, so the callback sees each percent once.
            if (progress != _lastProgress)
            {
                Callback?.OnJobFirmwareUpdateProgress(progress);
                _lastProgress = progress;
            }
        }

        public override void OnFirmwareVerifing()
        {
            Callback?.OnJobFirmwareUpdateStateChanged(State.Verifing);
        }

        public override void OnFirmwareUpdating()
        {
            Callback?.OnJobFirmwareUpdateStateChanged(State.Updating);
        }

        public override async void OnFirmwareUpdateComplete()
        {
            await Task.Delay(2000);
            await EndAsync(true);
        }
    }
}
