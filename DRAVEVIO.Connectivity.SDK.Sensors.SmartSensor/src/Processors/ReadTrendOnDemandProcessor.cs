/*
 * Reads an on-demand trend measurement from a sensor over Bluetooth. ExecuteAsync gets the
 * nameplate and firmware version, from the request or from the two helper processors, then writes
 * a trend request and handles one ready notification in OnReadyAsync. OnReadyAsync decodes the
 * expected frame count and requests the data frames. OnResponseAsync checks each frame's sequence
 * number, feeds its payload into a TrendDataCollector and keeps listening until the collector is
 * complete or an error is stored. A stop frame is then written, and either the measurement is
 * dispatched to listeners or the stored error is raised.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models.Characteristics;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    /// <summary>
    ///     Reads on demand trend from sensor
    /// </summary>
    internal class ReadTrendOnDemandProcessor : LvdauProcessor<SmartSensorTrendOnDemandRequest, SmartSensorTrend, IReadTrendOnDemandListener>
    {
        #region ATTRIBUTES

        /// <summary>
        /// Both helpers share this processor's transporter and are run only when the request leaves
        /// the nameplate or firmware version null.
        /// </summary>
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private readonly ReadNameplateProcessor _readNameplateProcessor;
        private SmartSensorTrend _measurement;
        private short _expectedCount;
        private TrendDataCollector _collector;
        private CommandError _error;
        private SmartSensorNameplate _nameplate;
        private string _firmwareVersion;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadTrendOnDemandProcessor"/> class.
        /// </summary>
        /// <param name="transporter">The transporter.</param>
        public ReadTrendOnDemandProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
            _readNameplateProcessor = new ReadNameplateProcessor(transporter);
        }

        /// <summary>
        ///     Executes the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        protected override async Task<SmartSensorTrend> ExecuteAsync(SmartSensorTrendOnDemandRequest request)
        {
            // Cleared on each execution so a sequence error from an earlier run is not raised
            // again.
            _error = null;
            _nameplate = request.Nameplate ?? await _readNameplateProcessor.ExecuteCommandAsync();
            if (_nameplate == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) {Code = ErrorLvdau.ReadNameplateFail});
            }

            _firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();
            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) {Code = ErrorLvdau.ReadFirmwareFail});
            }
            var writeData = SmartSensorRequestFactory.BuildTrendOnDemand((int) Lvdau.OnDemand);
            // OnReadyAsync returns false, so only the first notification is handled by this
            // listen.
            await Transporter.WriteAndListenSingleNotifyAsync(writeData, OnReadyAsync, this, 5);

            // Written after both listens have ended, whether or not the frames were collected
            // successfully.
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            // Errors found in OnResponseAsync are only stored there, so they are raised here,
            // after the stop frame.
            if (_error == null)
            {
                Listeners.DispatchEvents(p => p.OnTrendOnDemandRead(_measurement));
            }
            else
            {
                ThrowErrorEvents(_error);
            }

            return _measurement;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Bytes 1 and 2 of the ready notification carry the frame count; on zero no data
            // request is written.
            _expectedCount = SmartSensorDecoder.DecodeDataSize(data[1], data[2]);
            if (_expectedCount == 0)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) {Code = ErrorLvdau.EmptyData});
            }
            else
            {
                _collector = new TrendDataCollector(_firmwareVersion, _expectedCount);

                var askData = SmartSensorRequestFactory.BuildRequestFrame((byte)Direction.Request, (byte)Lvdau.OnDemand);
                await Transporter.WriteAndListenNotifyUntilCompletedAsync(askData, OnResponseAsync, this, 3);
            }
            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            // Bytes 1 and 2 of each frame hold the sequence number, and the payload starts at byte
            // 3.
            var senquenceNumber = ByteUtils.ToLittleEndian(BitConverter.ToInt16(data, 1));
            // An out-of-order frame stores the error and returns false to end the listen.
            if (senquenceNumber != _collector.GetNextSequenceNumber())
            {
                _error = new CommandError(CommandErrorType.Lvdau) { Code = ErrorLvdau.SequenceMismatch };
                return Task.FromResult(false);
            }

            // For example, a 23-byte frame gives a 20-byte payload.
            var length = data.Length - 3;

            _collector.Collect(data.Skip(3).Take(length).ToArray(), senquenceNumber);
            // The measurement is rebuilt from the collector's last trend, using the motor config
            // selected from the nameplate.
            if (_collector.IsSequenceStart())
            {
                _measurement = SmartSensorDecoder.BuildTrend(_collector.GetLastTrend(), SensorUtils.GetSelectedMotorConfig(_nameplate), _firmwareVersion);
            }

            // Returning false ends the listen once every expected frame is collected; true keeps
            // waiting for more.
            if (_collector.IsComplete())
            {
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }
    }
}
