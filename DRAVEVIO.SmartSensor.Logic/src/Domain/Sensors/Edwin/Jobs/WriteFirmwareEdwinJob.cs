/*
 * Flashes new firmware onto a sensor: it reports Connecting, opens the session, authenticates with
 * the stored key, reports Flushing, then decodes the base64 firmware and starts the write.
 * ExecuteJobAsync does not end the job itself; success comes later, when the SDK calls
 * OnFirmwareUpdateComplete. Progress is turned into whole percentages and forwarded only when it
 * changes.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class WriteFirmwareEdwinJob : SdkJobEdwinBase<Parameter, ICallback>,
        Contracts.Jobs.WriteFirmware.ISdkJob
    {
        /// <summary>
        /// Starts at 0 and is never reset, so a first 0% report is not forwarded.
        /// </summary>
        int _lastProgress;

        public WriteFirmwareEdwinJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            Callback?.OnJobFirmwareUpdateStateChanged(State.Connecting);

            if (
                !await BeginAsync(parameter.SensorInfo.DeviceID))
                return;

            // Null lets the base pick the stored passkey or, if that is empty, the authentication
            // id.
            if (!await AuthenticateAsync(null))
                return;

            Callback?.OnJobFirmwareUpdateStateChanged(State.Flushing);

            // Convert.FromBase64String throws on null or malformed base64, before any data is
            // sent.
            await UpdateFirmwareAsync(
                new EdwinFirmware()
                {
                    FileContent = Convert.FromBase64String(Parameter.FirmwareContent)
                });
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }

        public override void OnFirmwareProgress(int current, int total)
        {
            // The percentage is truncated: 512 of 2048 gives 25, and 1999 of 2000 gives 99.95,
            // which becomes 99.
            int progress = (int)(current / (double)total * 100);
            // Forwarding only changed values keeps the callback from firing once per chunk when
            // many chunks fall within one percent.
            if (progress != _lastProgress)
            {
                Callback?.OnJobFirmwareUpdateProgress(progress);
                _lastProgress = progress;
            }
        }

        public async override void OnFirmwareUpdateComplete()
        {
            // This is the only place in this job that ends it successfully.
            await EndAsync(true);
        }
    }
}
