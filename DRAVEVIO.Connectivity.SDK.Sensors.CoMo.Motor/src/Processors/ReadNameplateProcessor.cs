/*
 * Reads the motor nameplate from notifications on the operational config characteristic. It
 * decodes the nameplate once the collector reports that all data is complete. ExecuteAsync writes
 * the request and awaits the notify loop, which calls OnResponseAsync once per packet. That
 * callback collects the bytes, decodes them when complete, checks the header, and decides whether
 * to keep listening.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    /// <summary>
    /// Reads the nameplate from the operational config characteristic, reassembling a multi-packet
    /// notify reply into one CoMoMotorNameplate.
    /// </summary>
    internal class ReadNameplateProcessor : CoMoProcessor<object, CoMoMotorNameplate, IReadNameplateListener>
    {
        /// <summary>
        /// The collector is sized with this value, so decoding waits until this many bytes are
        /// reported complete.
        /// </summary>
        private const int NameplateSize = 179;

        private CoMoMotorNameplate _nameplate;
        private ByteArrayCollector _collector;
        private int _sequenceNumber;

        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<CoMoMotorNameplate> ExecuteAsync(object data)
        {
            // A fresh collector per run keeps bytes from an earlier read out of this one.
            _collector = new ByteArrayCollector(NameplateSize);

            // A nameplate-type read request with item byte 0x00.
            byte[] request = CoMoRequestFactory.BuildReadRequest(OperationTypes.NameplateType, 0x00);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, request, OnResponseAsync, this);

            // Listeners get _nameplate as it stands, which stays null if decoding never happened.
            Listeners.DispatchEvents(p => p.OnNameplateRead(_nameplate));

            return _nameplate;
        }

        /// <summary>
        /// Collects payload chunks until all 179 bytes have arrived; each header is checked against
        /// the expected sequence number before that number advances.
        /// </summary>
        private Task<bool> OnResponseAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);

            if (_collector.IsComplete())
            {
                // Decoding happens before the header check, so _nameplate is set even when the
                // check below reports an error.
                _nameplate = CoMoMotorDecoder.BuildNameplate(_collector.GetData());
            }

            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            // The expected number for the next packet wraps back to 0 at MaxNumber.
            _sequenceNumber = (_sequenceNumber + 1) % CoMoSequenceNumber.MaxNumber;

            // True keeps listening. The end-of-transmission flag in the header turns this false
            // and ends the loop.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
