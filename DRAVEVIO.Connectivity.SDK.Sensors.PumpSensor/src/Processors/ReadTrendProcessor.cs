/*
 * Downloads a block of pump sensor trends starting from the timestamp in the request and reports
 * progress to listeners along the way. ExecuteAsync resolves the firmware version and sends a
 * start frame carrying the timestamp. The first notification runs OnReadyAsync, which reads the
 * announced count, fires OnTrendStart and requests the data through a TrendDataCollector.
 * OnResponseAsync checks each chunk's sequence number and collects its payload; at each sequence
 * start it decodes one trend, appends it to _measurements and fires OnTrendProgress. After writing
 * a stop frame, ExecuteAsync fires OnTrendEnd with the whole list, or the error events if a
 * callback stored one in _error.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using Errors = DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Errors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors
{
    internal class ReadTrendProcessor : LvdauProcessor<PumpSensorTrendRequest, List<PumpSensorTrend>, IReadTrendListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        /// <summary>
        /// Copied from the request and sent in the start frame after passing through
        /// ByteUtils.ToLittleEndian.
        /// </summary>
        private int _timestamp;
        private string _firmwareVersion;
        private List<PumpSensorTrend> _measurements;
        private short _expectedCount;
        private TrendDataCollector _collector;
        private CommandError _error;

        public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<List<PumpSensorTrend>> ExecuteAsync(PumpSensorTrendRequest request)
        {
            _timestamp = request.Timestamp;
            _error = null;

            //Read firmware in order to know the response size and to build correct trend object for response
            _firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync(null);
            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.CommunicationError) { Code = Errors.ReadFirmwareVersionError });
            }
            else
            {
                // A new list for each run. It keeps every trend decoded before a failure, and it
                // stays empty when the sensor announces a data size of 0.
                _measurements = new List<PumpSensorTrend>();
                var requestFrame = SmartSensorRequestFactory.BuildStartProcessed((byte) Commands.TrendBlock, ByteUtils.ToLittleEndian(_timestamp));
                await Transporter.WriteAndListenSingleNotifyAsync(requestFrame, OnReadyAsync, this, 5);
                // The stop frame is written on both the success and the error path, before any
                // event is dispatched.
                await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

                if (_error == null)
                {
                    Listeners.DispatchEvents(p => p.OnTrendEnd(_measurements));
                }
                else
                {
                    ThrowErrorEvents(_error);
                }
            }

            return _measurements;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Bytes 1 and 2 of the ready notification give the expected count. A count of 0
            // records ErrorCodeDataSize0, skips OnTrendStart and the data request, and leaves
            // _measurements empty.
            _expectedCount = SmartSensorDecoder.DecodeDataSize(data[1], data[2]);
            if (_expectedCount == 0)
            {
                _error = new CommandError(CommandErrorType.CommunicationError) { Code = SmartSensor.Constants.Errors.StartCommand.ErrorCodeDataSize0 };
            }
            else
            {
                // Listeners receive the expected count before any data is requested, so the later
                // progress events can be measured against the same _expectedCount.
                Listeners.DispatchEvents(p => p.OnTrendStart(_expectedCount));

                _collector = new TrendDataCollector(_firmwareVersion, _expectedCount);
                var requestFrame = SmartSensorRequestFactory.BuildRequestFrame(2, (byte)Commands.TrendBlock);
                await Transporter.WriteAndListenNotifyUntilCompletedAsync(requestFrame, OnResponseAsync, this, 3);
            }

            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            var rxSequenceNumber = ByteUtils.ToLittleEndian(BitConverter.ToInt16(data, 1));
        
            // A skipped or repeated sequence number ends the read: the error is stored and
            // returning false stops listening. For example, if 4 is expected and 5 arrives, the
            // exchange ends with only the trends already added.
            if (rxSequenceNumber != _collector.GetNextSequenceNumber())
            {
                _error = new CommandError(CommandErrorType.CommunicationError) { Code = SmartSensor.Constants.Errors.ReadCommand.ErrorCodeSequenceCounter };
                return Task.FromResult(false);
            }

            _collector.Collect(data.Skip(3).ToArray(), rxSequenceNumber);
            // A trend is decoded only at a sequence start, from the bytes GetLastTrend returns,
            // using the firmware version. Progress then reports the received sequence number
            // against the expected count.
            if (_collector.IsSequenceStart())
            {
                var trend = PumpSensorDecoder.BuildTrend(_collector.GetLastTrend(), _firmwareVersion);
                _measurements.Add(trend);
                Listeners.DispatchEvents(p => p.OnTrendProgress(trend, rxSequenceNumber, _expectedCount));
            }

            // Returning true keeps listening for more chunks; returning false ends the exchange
            // once the collector is complete.
            if (!_collector.IsComplete())
                return Task.FromResult(true);

            return Task.FromResult(false);
        }
    }
}
