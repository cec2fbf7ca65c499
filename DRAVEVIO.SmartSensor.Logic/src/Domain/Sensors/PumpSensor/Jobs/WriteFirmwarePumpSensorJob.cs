/*
 * Flashes firmware onto a pump sensor and reports its progress. It announces Connecting, connects
 * and authenticates, announces Flushing, decodes the base64 firmware and starts the update. From
 * there the update drives the overridden callbacks, which report progress and the Verifing and
 * Updating states. The successful end comes from OnFirmwareUpdateComplete, not from
 * ExecuteJobAsync.
 */
using System;
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class WriteFirmwarePumpSensorJob
        : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Last whole percent sent to the callback. It starts at 0, so a 0% reading is never
        /// reported.
        /// </summary>
        private int _lastProgress;

        public WriteFirmwarePumpSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Sent before connecting, so the callback sees Connecting even if BeginAsync fails.
            Callback?.OnJobFirmwareUpdateStateChanged(State.Connecting);

            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            Callback?.OnJobFirmwareUpdateStateChanged(State.Flushing);

            var firmware = new SmartSensorFirmware
                           {
                               FileContent = Convert.FromBase64String(Parameter.FirmwareContent)
                           };

            // No EndAsync here; the job ends only when OnFirmwareUpdateComplete is called.
            await UpdateFirmwareAsync(firmware);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }

        public override void OnFirmwareProgress(int current, int total)
        {
            // The percent is truncated, not rounded: 512 of 2048 gives 25, and 1023 of 2048 gives
            // 49.95, which becomes 49.
            int progress = (int)(((double)current / total) * 100);
            // Many chunk callbacks produce at most one progress callback per whole percent.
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

        /// <summary>
        /// async void: the caller does not wait for EndAsync to finish.
        /// </summary>
        public override async void OnFirmwareUpdateComplete()
        {
            await EndAsync(true);
        }
    }
}
