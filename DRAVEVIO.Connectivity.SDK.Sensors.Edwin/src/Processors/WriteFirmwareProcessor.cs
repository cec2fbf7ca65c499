/*
 * Uploads a firmware image to the device in payload-sized chunks, with pacing driven by
 * notifications. ExecuteAsync writes the image size, and that write's callback subscribes to
 * notifications on the same size characteristic. It then streams packages until a payload is used
 * up, waits up to ten seconds for a notification carrying the next payload position, and continues
 * from there. _taskCompletionSource links the notification handler to the waiting loop, and
 * listening is stopped once streaming ends, whether it finished, failed or threw.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    /// <summary>
    /// Implenentation of the WriteFirmwareProcessor class.
    /// </summary>
    internal class WriteFirmwareProcessor : EdwinProcessor<EdwinFirmware, bool, IWriteFirmwareListener>
    {
        /// <summary>
        /// Recreated before each package write and cleared after each wait; the notification
        /// handler completes it with true and the timeout with false.
        /// </summary>
        private TaskCompletionSource<bool> _taskCompletionSource;
        private EdwinFirmware _firmwareData;
        private FirmwareWriter _firmwareWriter;
        /// <summary>
        /// Last nonzero payload position reported by the device, consumed when the next payload is
        /// set up.
        /// </summary>
        private int _payloadPosition;

        /// <summary>
        /// Construct a _edwinTransporter with the given transport mechanism.
        /// </summary>
        /// <param name="transporter">The transport mechanism.</param>
        public WriteFirmwareProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        /// <summary>
        /// Write the firmware.
        /// </summary>
        protected async override Task<bool> ExecuteAsync(EdwinFirmware firmwareData)
        {
            _firmwareData = firmwareData;
            _firmwareWriter = new FirmwareWriter(firmwareData.FileContent);

            LogUtils.Log("Write firmware file size");
            var dataToWrite = EdwinEncoder.EncodeFirmwareFileSize(_firmwareWriter.FileImageSize);
            await Transporter.WriteToCharacteristicAsync(Constants.Characteristics.UpdateFirmwareSetSize, dataToWrite, OnFirmwareSizeChangedAsync, this);

            // True only if the writer has consumed the whole image by the time the size write
            // returns.
            return _firmwareWriter.IsEndOfFile();
        }

        /// <summary>
        /// The OnFirmwareSizeChanged event.
        /// </summary>
        private async Task<bool> OnFirmwareSizeChangedAsync()
        {
            LogUtils.Log("Firmware file size updated");
            // Notifications must be active before the first payload runs out, because the loop
            // then waits on them.
            await Transporter.StartListeningAsync(Constants.Characteristics.UpdateFirmwareSetSize, OnSizeUpdatedAsync, this);
            await StartStreamingFirmwareAsync();
            return true;
        }

        private async Task<bool> OnSizeUpdatedAsync(byte[] data)
        {
            if (data != null)
            {
                var payloadPosition = EdwinDecoder.BuildCurrentPayloadPosition(data);
                LogUtils.Log(string.Format("Notification received {0}", payloadPosition), LogLevel.Debug);

                // A position of zero is ignored, leaving the wait to a later nonzero notification
                // or to the timeout.
                if (payloadPosition != 0)
                {
                    _payloadPosition = payloadPosition;
                    // A fresh source is created before every package write, so only a notification
                    // arriving after the last package of a payload began writing releases the
                    // wait; earlier ones just update _payloadPosition.
                    _taskCompletionSource?.TrySetResult(true);
                }
            }

            return await Task.FromResult(false);
        }
        private async Task StartStreamingFirmwareAsync()
        {
            try
            {
                while (!_firmwareWriter.IsEndOfFile())
                {
                    if (!_firmwareWriter.IsEndOfPayLoad())
                    {
                        // A failed package write ends streaming without an error event, and
                        // DispatchDone is then skipped because the file is not finished.
                        if (await StreamNextFirmwarePackageAsync())
                            continue;

                        break;
                    }
                    if (!await SetupNewDataToPayloadAsync()) break;
                }
            }
            finally
            {
                // Runs even if a write throws, so the subscription is released on every exit from
                // the loop.
                await Transporter.StopListeningAsync(Constants.Characteristics.UpdateFirmwareSetSize, this);
            }

            if (_firmwareWriter.IsEndOfFile())
            {
                LogUtils.Log("Firmware updated finished");
                DispatchDone();
            }
        }

        private async Task<bool> StreamNextFirmwarePackageAsync()
        {
            _taskCompletionSource = new TaskCompletionSource<bool>();
            var data = _firmwareWriter.StreamNext();
            var result = await Transporter.WriteToCharacteristicAsync(Constants.Characteristics.UpdateFirmwareSendData, data, null, this);

            if (result) DispatchProgress();

            return result;
        }

        private async Task<bool> SetupNewDataToPayloadAsync()
        {
            LogUtils.Log("Waiting\t -> Size characteristic notification");
            if (await WaitForPayloadNotificationAsync())
            {
                LogUtils.Log($"Received -> Size characteristic notification: {_payloadPosition}");
                _firmwareWriter.SetNewDataToPayload(_payloadPosition);
            }
            else
            {
                ThrowErrorEvents(new EdwinError(EdwinErrorType.NoResponse));
                return false;
            }

            return true;
        }

        private async Task<bool> WaitForPayloadNotificationAsync()
        {
            var cancellation = new CancellationTokenSource();
            // TrySetResult is used because a notification may already have completed the source.
            cancellation.Token.Register(() => _taskCompletionSource?.TrySetResult(false));
            cancellation.CancelAfter(TimeSpan.FromSeconds(10));

            var result = await _taskCompletionSource.Task;
            // Disposing stops the timer; the callback reads the field when it fires, so a late
            // timeout could otherwise complete the next package's source.
            cancellation.Dispose();
            _taskCompletionSource = null;
            return result;
        }

        private void DispatchProgress()
        {
            // Progress is the sum of the writer's payload position and current position, e.g. 4096
            // + 200 = 4296, against FileImageSize.
            Listeners.DispatchEvents(p => p.OnFirmwareProgress(_firmwareWriter.CurrentPayloadPosition + _firmwareWriter.CurrentPosition, _firmwareWriter.FileImageSize));
        }

        private void DispatchDone()
        {
            Listeners.DispatchEvents(p => p.OnFirmwareUpdateComplete());
        }
    }
}
