/*
 * Writes a pump nameplate to the device. The nameplate is encoded to bytes, and a CoMoWriter, kept
 * in a field and shared with WritePacketAsync, tracks how many bytes have been sent. Packets go to
 * the operational configuration write address one at a time until the writer reports completion.
 * After that, listeners get the success event and the call returns true. If any write throws, the
 * exception leaves ExecuteAsync before the success event.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    internal class WriteNameplateProcessor :
        CoMoProcessor<CoMoPumpNameplate, bool, IWriteNameplateListener>
    {
        private CoMoWriter _writer;

        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoPumpNameplate nameplate)
        {
            var data = CoMoPumpEncoder.EncodeNameplate(nameplate);
            _writer = new CoMoWriter(data);
            // Each WritePacketAsync call advances the writer's sent-byte count, which is what
            // eventually ends this loop.
            while (!_writer.IsComplete())
            {
                await WritePacketAsync();
            }

            Listeners.DispatchEvents(p => p.OnNameplateWriteSuccess());
            return true;
        }

        private async Task WritePacketAsync()
        {
            var data = CoMoRequestFactory.BuildWriteRequest(_writer, 1, 0);
            await Transporter.WriteToCharacteristicAsync(
                Addresses.OperationalConfigAddress.WriteAddress, data);
            // The count advances only after the write call returns, so the next request starts
            // after the bytes just sent.
            _writer.AddTxByteCount(_writer.GetNextTxByteCount());
        }
    }
}
