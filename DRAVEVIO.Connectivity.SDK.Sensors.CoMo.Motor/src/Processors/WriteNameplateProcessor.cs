/*
 * Encodes a motor nameplate and writes it to the operational configuration characteristic, one
 * packet per loop pass, until the writer reports that every byte has been sent. ExecuteAsync
 * creates the writer and WritePacketAsync uses it to build each request and then advance it, so
 * listeners hear of success only after the last packet.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    /// <summary>
    /// Writes the encoded nameplate to the operational configuration characteristic in as many
    /// packets as the MTU needs.
    /// </summary>
    internal class WriteNameplateProcessor : CoMoProcessor<CoMoMotorNameplate, bool, IWriteNameplateListener>
    {
        private CoMoWriter _writer;

        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoMotorNameplate nameplate)
        {
            _writer = new CoMoWriter(CoMoMotorEncoder.EncodeNameplate(nameplate));
            while (!_writer.IsComplete())
            {
                await WritePacketAsync();
            }

            Listeners.DispatchEvents(p => p.OnNameplateWriteSuccess());
            return true;
        }

        private async Task WritePacketAsync()
        {
            var data = CoMoRequestFactory.BuildWriteRequest(_writer, OperationTypes.NameplateType, 0);
            await Transporter.WriteToCharacteristicAsync(Addresses.OperationalConfigAddress.WriteAddress, data);
            // This advance is what moves the loop in ExecuteAsync toward IsComplete. It runs only
            // after the write awaits without throwing, so an exception leaves the count unchanged
            // and ends the loop.
            _writer.AddTxByteCount(_writer.GetNextTxByteCount());
        }
    }
}
