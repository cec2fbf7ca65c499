/*
 * Reads the pump nameplate by writing one read request to the operational-config address and
 * collecting the notified payload chunks into a 61-byte buffer. Once the buffer is full,
 * CoMoPumpDecoder turns it into a CoMoPumpNameplate, which is dispatched to listeners and
 * returned.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    internal class ReadNameplateProcessor : CoMoProcessor<object, CoMoPumpNameplate, IReadNameplateListener>
    {
        private CoMoPumpNameplate _nameplate;
        private ByteArrayCollector _collector;
        private int _sequenceNumber;

        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<CoMoPumpNameplate> ExecuteAsync(object data)
        {
            // 61 bytes is exactly the nameplate layout that BuildNameplate reads, from the type
            // byte through the two-byte CRC.
            _collector = new ByteArrayCollector(61);

            byte[] request = CoMoRequestFactory.BuildReadRequest(0x01, 0x00);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, request, OnResponseAsync, this);

            Listeners.DispatchEvents(p => p.OnNameplateRead(_nameplate));

            return _nameplate;
        }

        private Task<bool> OnResponseAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);

            if (_collector.IsComplete())
            {
                _nameplate = CoMoPumpDecoder.BuildNameplate(_collector.GetData());
            }

            // The header is checked against the expected sequence number, which cycles 0, 1, 2, 3,
            // 0, so after packet 3 the next expected value is 0.
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            _sequenceNumber = (_sequenceNumber + 1) % 4;

            // Returns true for every packet whose header CoMoDecoder.IsEot does not flag as
            // end-of-transmission, and false for the one it does.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
