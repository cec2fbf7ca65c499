/*
 * Writes a nameplate to the sensor. It takes the firmware version from the request or reads it
 * from the device, encodes the nameplate, and sends a start-write command. The single notification
 * that answers that command triggers the encoded data, sent in packets one after another, followed
 * by a stop command. NameplateWriter tracks the bytes sent and decides each packet size and when
 * the write is complete. The result is true only after every packet and the stop command have been
 * written. An unknown firmware version raises an error event and returns false.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors
{
    internal class WriteNameplateProcessor : LvdauProcessor<PumpSensorNameplateWriteRequest, bool, IWriteNameplateListener>
    {
        private readonly SmartSensor.Processors.ReadFirmwareProcessor _readFirmwareProcessor;
        private bool _result;
        private NameplateWriter _writer;

        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new SmartSensor.Processors.ReadFirmwareProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(PumpSensorNameplateWriteRequest request)
        {
            // Reset so that a reused processor does not report an earlier success.
            _result = false;
            string firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();
            if(firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.CommandFailed) { Code = (int)ProcessorCommandErrorCode.UnknownFirmwareVersion });
            }
            else
            {
                byte[] encodedNameplate = PumpSensorEncoder.EncodeWriteNameplateRaw(request.NameplateModel, firmwareVersion);
                // The writer must exist before the start command is sent, because the notification
                // handler reads it.
                _writer = new NameplateWriter(encodedNameplate, firmwareVersion);

                byte[] startLvdauWrite = SmartSensorRequestFactory.BuildStartProcessed(StartFunctionCode.Write);

                await Transporter.WriteAndListenSingleNotifyAsync(
                    startLvdauWrite, 
                    OnRequestAsync, 
                    this, (int)SensorCommand.StartLVDAUWrite);
            }
            return _result;
        }

        private async Task<bool> OnRequestAsync(byte[] data)
        {
            await OnResponseAsync();
            // Don't send a processing notification
            return false;
        }

        private async Task OnResponseAsync()
        {
            // Recursion stops once TxByteCount reaches the nameplate size; for example, 61 bytes
            // go out as 16, 16, 16 and 13.
            if(_writer.IsComplete())
            {
                await OnDoneAsync();
            }
            else
            {
                byte[] nextData = PumpSensorRequestFactory.BuildWriteNameplateRequest(_writer);
                await Transporter.WriteAsync(nextData);
                // Advanced only after the request is built, so each request is built from the
                // count before its own packet.
                _writer.AddTxByteCount(_writer.GetNextTxByteCount());
                await OnResponseAsync();
            }
        }

        private async Task OnDoneAsync()
        {
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            // Set only after the stop command has been awaited.
            _result = true;
            Listeners.DispatchEvents(p => p.OnNameplateWriteSuccess());
        }
    }
}
