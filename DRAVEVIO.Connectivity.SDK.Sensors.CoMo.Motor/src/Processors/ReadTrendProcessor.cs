/*
 * Downloads the stored trend records newer than a timestamp from the trend characteristic and
 * decodes them into a list. ExecuteAsync writes the request and awaits the notify loop, which
 * calls OnDataReceivedAsync once per packet. The first packet sets up the collector from a leading
 * record count. Every packet then updates progress, triggers decoding once the data is complete,
 * and has its header checked. The decoded list is kept in _result and returned when the loop ends.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    /// <summary>
    /// Downloads the stored trend records newer than the given timestamp and raises start, progress
    /// and end events to listeners as notifications arrive.
    /// </summary>
    internal class ReadTrendProcessor : CoMoProcessor<int, List<CoMoMotorTrendData>, IReadTrendListener>
    {
        /// <summary>
        /// Bytes per record. Both the collector size and the progress count derive from it.
        /// </summary>
        private const int TrendDataSize = 34;

        private ByteArrayCollector _collector;
        /// <summary>
        /// Record count from the first notification, reused as the total in every progress event.
        /// </summary>
        private ushort _expectedCount;
        private List<CoMoMotorTrendData> _result;
        private int _sequenceNumber;

        public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<List<CoMoMotorTrendData>> ExecuteAsync(int timestamp)
        {
            // The int timestamp is cast to uint, so a negative value wraps, e.g. -1 becomes
            // 4294967295.
            var data = CoMoRequestFactory.BuildReadTrendDataRequest((uint)timestamp);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TrendAddress, data, OnDataReceivedAsync, this);
            return _result;
        }

        /// <summary>
        /// The first notification carries the two-byte record count ahead of the record bytes.
        /// </summary>
        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // A null collector marks the first notification.
            if (_collector == null)
            {
                // The first two payload bytes hold the record count.
                _expectedCount = ByteUtils.ToUShort(payload.Take(2).ToArray());
                // Example: a count of 5 sizes the collector at 5 × 34 = 170 bytes.
                _collector = new ByteArrayCollector(_expectedCount * TrendDataSize);
                // Only the bytes after the count are record data.
                _collector.Collect(payload.Skip(2).ToArray());
                Listeners.DispatchEvents(p => p.OnTrendStart(_expectedCount));
            }
            else
            {
                _collector.Collect(payload);
            }

            // Integer division counts whole records only, e.g. 100 bytes received gives progress
            // 2.
            var progress = _collector.GetRxCount() / TrendDataSize;
            Listeners.DispatchEvents(p => p.OnTrendProgress(progress, _expectedCount));
            if (_collector.IsComplete())
            {
                // The list is decoded and sent as OnTrendEnd before the header check, so listeners
                // may already hold it when that check reports an error.
                _result = CoMoMotorDecoder.BuildMeasurements(_collector.GetData());
                Listeners.DispatchEvents(p => p.OnTrendEnd(_result));
            }
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            // The expected number for the next packet wraps back to 0 at MaxNumber.
            _sequenceNumber = (_sequenceNumber + 1) % CoMoSequenceNumber.MaxNumber;

            // Keeps listening until the header carries the end-of-transmission flag.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
