/*
 * Writes a nameplate to the sensor in chunks. The nameplate is encoded into bytes held by a
 * NameplateWriter, and a start request for NameplateWrite is sent. On the first notification,
 * telegrams are written one after another until the writer reports it is complete. A stop request
 * and a success event follow. _result is set only in OnDoneAsync and is read by ExecuteAsync once
 * the listen call returns.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    internal class WriteNameplateProcessor : LvdauProcessor<SmartSensorNameplate, bool, IWriteNameplateListener>
    {
        private bool _result;
        private NameplateWriter _writer;

        public WriteNameplateProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(SmartSensorNameplate nameplate)
        {
            var data = SmartSensorEncoder.EncodeNameplate(nameplate);

            _writer = new NameplateWriter(data);

            var requestData = SmartSensorRequestFactory.BuildStartProcessed(FrameProcessedId.NameplateWrite, 0);
            await Transporter.WriteAndListenSingleNotifyAsync(requestData, OnRequestAsync, this, 2);
            return _result;
        }

        /// <summary>
        /// The payload is ignored; any reply to the start request begins the chunked write.
        /// </summary>
        private async Task<bool> OnRequestAsync(byte[] data)
        {
            await OnResponseAsync();
            return false;
        }

        private async Task OnResponseAsync()
        {
            if (_writer.IsComplete())
            {
                await OnDoneAsync();
            }
            else
            {
                var telegram = SmartSensorRequestFactory.BuildWriteNameplateRequest(_writer);

                await Transporter.WriteAsync(telegram);
                // The writer is advanced by the size of the chunk just sent, so IsComplete
                // eventually turns true. Without this step the same chunk would be sent forever.
                _writer.AddTxByteCount(_writer.GetNextTxByteCount());
                // Each chunk adds one level of recursion, so call depth grows with the number of
                // chunks.
                await OnResponseAsync();
            }
        }

        private async Task OnDoneAsync()
        {
            var requestData = SmartSensorRequestFactory.BuildStop();
            await Transporter.WriteAsync(requestData);

            _result = true;
            Listeners.DispatchEvents(p => p.OnNameplateWriteSuccess()); 
        }
    }
}
