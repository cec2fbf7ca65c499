/*
 * Writes a full sensor configuration. ExecuteAsync encodes the CoMoTagConfig into one buffer,
 * wraps it in a CoMoWriter and calls WritePacketAsync until the writer reports completion, then
 * notifies IWriteConfigListener subscribers. The writer is the shared state that tracks how many
 * bytes have been sent, so each packet request is built from its current position.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class WriteConfigProcessor : CoMoProcessor<CoMoTagConfig, bool, IWriteConfigListener>
    {
        private CoMoWriter _writer;

        public WriteConfigProcessor(BluetoothTransporter transporter)
            : base(transporter)
        { }

        protected override async Task<bool> ExecuteAsync(CoMoTagConfig config)
        {
            byte[] buffer = CoMoEncoder.EncodeSensorConfig(config);
            
            _writer = new CoMoWriter(buffer);
            while (!_writer.IsComplete())
            {
                await WritePacketAsync();
            }
			Listeners.DispatchEvents(p => p.OnConfigWrite());
			return true;
        }

        private async Task WritePacketAsync()
        {
            byte[] request = CoMoRequestFactory.BuildWriteRequest(_writer, (byte)HeaderReservedByte.Configuration, (byte)ConfigItem.Sensor);
            await Transporter.WriteToCharacteristicAsync(Addresses.OperationalConfigAddress.WriteAddress, request);
            // The sent count advances only after the awaited write returns. If the write throws,
            // the loop ends without moving the count, and no listener event fires.
            _writer.AddTxByteCount(_writer.GetNextTxByteCount());
        }
    }
}
