/*
 * Reads the pump's trend records newer than a given timestamp. ExecuteAsync sends the request to
 * the trend address and hands each notification to OnDataReceivedAsync until the transporter
 * finishes listening. The first packet carries the record count, which sizes a byte collector.
 * Later packets are appended, and progress is reported after each one. Once the collector holds
 * every expected byte, the records are decoded and stored in _result, which ExecuteAsync returns.
 */
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    internal class ReadTrendProcessor : CoMoProcessor<int, List<CoMoPumpTrendData>, IReadTrendListener>
    {
        /// <summary>
        /// Stays null until the first packet arrives, so it also marks whether the count prefix has
        /// been read yet.
        /// </summary>
        private ByteArrayCollector _collector;
        private ushort _expectedCount;
        private List<CoMoPumpTrendData> _result;
        /// <summary>
        /// Expected header sequence counter, cycling 0, 1, 2, 3, 0 from one packet to the next.
        /// </summary>
        private int _sequenceNumber;

        public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<List<CoMoPumpTrendData>> ExecuteAsync(int timestamp)
        {
            var data = CoMoRequestFactory.BuildReadTrendDataRequest((uint)timestamp);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(
                Addresses.TrendAddress, data, OnDataReceivedAsync, this);
            // _result is only assigned when the collector completes, so it stays null if no
            // complete set arrived.
            return _result;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            if (_collector == null)
            {
                // The first two payload bytes hold the record count; with a count of 3 the
                // collector expects 3 * 54 = 162 bytes.
                _expectedCount = ByteUtils.ToUShort(payload.Take(2).ToArray());
                _collector =
                    new ByteArrayCollector(_expectedCount * PumpSensorParameters.TrendDataSize);
                // The bytes after the count prefix in the first packet are already record data.
                _collector.Collect(payload.Skip(2).ToArray());
                Listeners.DispatchEvents(p => p.OnTrendStart(_expectedCount));
            }
            else
            {
                _collector.Collect(payload);
            }
            // Integer division counts whole records only, so 100 of 162 bytes reports progress 1
            // of 3.
            var progresss = _collector.GetRxCount() / PumpSensorParameters.TrendDataSize;
            Listeners.DispatchEvents(p => p.OnTrendProgress(progresss, _expectedCount));
            if (_collector.IsComplete())
            {
                _result = CoMoPumpDecoder.BuildMeasurements(_collector.GetData());
                Listeners.DispatchEvents(p => p.OnTrendEnd(_result));
            }
            // Header errors are checked after decoding, against the sequence number this packet
            // should carry and whether all data has arrived.
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            _sequenceNumber = (_sequenceNumber + 1) % 4;

            // Returns false once the header marks end of transmission, which ends the listening
            // loop in ExecuteAsync.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
