/*
 * Reads a single on-demand trend measurement from a pump sensor. ExecuteAsync resolves the
 * firmware version and sends a trend-on-demand start frame; its first notification runs
 * OnReadyAsync. OnReadyAsync decodes the announced data size and, if it is nonzero, builds a
 * TrendDataCollector and requests the data. Each later notification goes to OnResponseAsync, which
 * checks the sequence number, collects the payload and decodes a trend whenever the collector
 * marks a sequence start. Callback errors are stored in _error and reported by ExecuteAsync only
 * after it writes a stop frame, so listeners get either OnTrendOnDemandRead or the error events.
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
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors
{
    internal class ReadTrendOnDemandProcessor : LvdauProcessor<PumpSensorTrendOnDemandRequest, PumpSensorTrend, IReadTrendOnDemandListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private PumpSensorTrend _measurement;
        /// <summary>
        /// The data size announced in the ready notification, used to size the collector.
        /// </summary>
        private short _expectedCount;
        private TrendDataCollector _collector;
        /// <summary>
        /// Cleared at the start of each run. The callbacks set it instead of raising errors during
        /// the exchange, and ExecuteAsync reads it afterwards to choose between the success event
        /// and the error events.
        /// </summary>
        private CommandError _error;
        private string _firmwareVersion;

        public ReadTrendOnDemandProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<PumpSensorTrend> ExecuteAsync(PumpSensorTrendOnDemandRequest request)
        {
            _error = null;
            //Read firmware in order to know the response size and to build correct measurement object for response
            _firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync(null);
            if(_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.CommunicationError) {Code = Errors.ReadFirmwareVersionError});
            } else
            {
                var requestFrame = SmartSensorRequestFactory.BuildTrendOnDemand((byte) Commands.TrendOnDemand);
                await Transporter.WriteAndListenSingleNotifyAsync(requestFrame, OnReadyAsync, this, 5);

                // The stop frame is sent whether the exchange succeeded or failed, before any
                // event is dispatched.
                await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

                if (_error == null)
                {
                    Listeners.DispatchEvents(p => p.OnTrendOnDemandRead(_measurement));
                }
                else
                {
                    ThrowErrorEvents(_error);
                }
            }
          
            return _measurement;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Bytes 1 and 2 of the ready notification carry the data size. A size of 0 records
            // ErrorCodeDataSize0 and skips the data request, so ExecuteAsync still sends the stop
            // frame and then raises that error.
            _expectedCount = SmartSensorDecoder.DecodeDataSize(data[1], data[2]);
            if (_expectedCount == 0)
            {
                _error = new CommandError(CommandErrorType.CommunicationError) { Code = SmartSensor.Constants.Errors.StartCommand.ErrorCodeDataSize0 };
            }
            else
            {
                _collector = new TrendDataCollector(_firmwareVersion, _expectedCount);
                var requestFrame = SmartSensorRequestFactory.BuildRequestFrame(2, (byte)Commands.TrendOnDemand);
                await Transporter.WriteAndListenNotifyUntilCompletedAsync(requestFrame, OnResponseAsync, this, 3);
            }

            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            // Bytes 1 and 2 hold this chunk's sequence number. It must equal the collector's next
            // expected number; otherwise the error is stored and returning false stops listening,
            // with nothing collected from this chunk.
            var rxSequenceNumber = ByteUtils.ToLittleEndian(BitConverter.ToInt16(data, 1));
            if (rxSequenceNumber != _collector.GetNextSequenceNumber())
            {
                _error = new CommandError(CommandErrorType.CommunicationError) { Code = SmartSensor.Constants.Errors.ReadCommand.ErrorCodeSequenceCounter };
                return Task.FromResult(false);
            }

            _collector.Collect(data.Skip(3).ToArray(), rxSequenceNumber);
            if (_collector.IsSequenceStart())
            {
                // _measurement is overwritten at every sequence start, so if several trends
                // arrive, only the last one decoded is dispatched and returned.
                _measurement = PumpSensorDecoder.BuildTrend(_collector.GetLastTrend(), _firmwareVersion);
            }

            // Returning true keeps the transport listening until the collector reports that it is
            // complete.
            if (!_collector.IsComplete())
                return Task.FromResult(true);

            return Task.FromResult(false);
        }
    }
}
