/*
 * Runs an over-the-air firmware update on the sensor. It decodes a header from the firmware file,
 * sends a start request carrying the image size, and on the sensor's first notification streams
 * the image in chunks. It then sends a verify request, and on the reply to that it sends an update
 * request built from the header. Control passes ExecuteAsync, InitAsync, OnInitializedAsync,
 * WriteFirmwareDataAsync, VerifyAsync and then OnUpdateAsync. The three fields carry state between
 * these steps and are overwritten on each run. Listeners get a progress event before each chunk,
 * then verifying, updating and complete events.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    internal class WriteFirmwareProcessor : OtauProcessor<SmartSensorFirmware, bool, IWriteFirmwareListener>
    {
        private FirmwareWriter _firmwareWriter;
        private SmartSensorFirmware _firmwareData;
        private OtauFileHeader _fileHeader;

        public WriteFirmwareProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(SmartSensorFirmware firmwareData)
        {
            try
            {
                _firmwareData = firmwareData;
                // The header is decoded from the whole file content. A null result stops the run
                // here with an Otau error of code -1 and a false result, so nothing is sent to the
                // sensor.
                _fileHeader = OtauUtils.DecodeFileHeader(firmwareData.FileContent);
                LogUtils.Log("FileHeader=", _fileHeader, LogLevel.Info);

                if (_fileHeader == null)
                {
                    ThrowErrorEvents(new CommandError(CommandErrorType.Otau){Code = -1});
                    return false;
                }

                // The writer is sized by the header's ImageSize, not by the file length, and that
                // size is what InitAsync announces in the start request.
                _firmwareWriter = new FirmwareWriter(firmwareData.FileContent, _fileHeader.ImageSize);

                await InitAsync();
            }
            finally
            {
                // The writer is closed whether InitAsync finishes or throws. The null check covers
                // the early return, where no writer was created.
                if (_firmwareWriter != null)
                {
                    _firmwareWriter.Close();
                }
            }
            // True means the chain ran without throwing; no reply content from the sensor is
            // checked here.
            return true;
        }
        
        private async Task InitAsync()
        {
            LogUtils.Log("Start init");
            var requestData = SmartSensorRequestFactory.BuilWriteFirmwareStart(_firmwareWriter.Size);
            await Transporter.WriteAndListenSingleNotifyAsync(requestData, OnInitializedAsync, this, 2);
        }

        /// <summary>
        /// The notification payload is not read; any reply to the start request begins the data
        /// transfer.
        /// </summary>
        private async Task<bool> OnInitializedAsync(byte[] data)
        {
            await WriteFirmwareDataAsync();
            return false;
        }

        private async Task WriteFirmwareDataAsync()
        {
            LogUtils.Log("Start firmware data write");
            while (true)
            {
                // The factory returns null once the writer has no more data, which ends the loop.
                // Each non-null request is one chunk.
                var requestData = SmartSensorRequestFactory.BuildWriteFirmwareNextData(_firmwareWriter);
                if (requestData == null) break;

                // Progress is sent after a chunk is built and before it is written, using the
                // writer's current Position against its Size.
                DispatchProgress();
                await this.Transporter.WriteAsync(requestData);
            }

            // Verification starts only after every chunk has been written.
            await VerifyAsync();
        }

        private void DispatchProgress()
        {
            Listeners.DispatchEvents(p => p.OnFirmwareProgress(_firmwareWriter.Position, _firmwareWriter.Size));
        }

        private async Task VerifyAsync()
        {
            LogUtils.Log("Start verify");
            DispatchVerify();

            byte[] requestData = SmartSensorRequestFactory.BuildWriteFirmwareVerify();
            await Transporter.WriteAndListenSingleNotifyAsync(requestData, OnUpdateAsync, this, 2);
        }

        private async Task<bool> OnUpdateAsync(byte[] data)
        {
            LogUtils.Log("Send update mask");
            DispatchUpdate();

            // The update request reuses the header decoded in ExecuteAsync.
            var requestData = SmartSensorRequestFactory.BuildWriteFirmwareUpdate(_fileHeader);
            await this.Transporter.WriteAsync(requestData);
            // Completion is reported once the update request is written, without waiting for any
            // reply to it.
            DispatchDone();
            return false;
        }

        private void DispatchVerify()
        {
            Listeners.DispatchEvents(p => p.OnFirmwareVerifing());
        }

        private void DispatchUpdate()
        {
            Listeners.DispatchEvents(p => p.OnFirmwareUpdating());
        }

        private void DispatchDone()
        {
            Listeners.DispatchEvents(p => p.OnFirmwareUpdateComplete());
        }
    }
}
