/*
 * Reads stored trend measurements from a smart sensor over Bluetooth. ExecuteAsync gets the
 * nameplate and firmware version from the request, or reads them with the two helper processors.
 * It then sends a start frame carrying the timestamp and hands the single ready notification to
 * OnReadyAsync. That handler records an empty-data error, restarts the whole read from timestamp
 * zero, or streams frames to OnResponseAsync until the collector is complete. The fields hold
 * state for the current run, and errors found in callbacks wait in _error until the stop frame has
 * been written.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    class ReadTrendProcessor : LvdauProcessor<SmartSensorTrendRequest, List<SmartSensorTrend>, IReadTrendListener>
    {
        /// <summary>
        /// Helper processors used only when the request does not already carry the nameplate or
        /// firmware version.
        /// </summary>
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private readonly ReadNameplateProcessor _readNameplateProcessor;

        private int _timestamp;
        private SmartSensorNameplate _nameplate;
        private string _firmwareVersion;
        private List<SmartSensorTrend> _measurements;

        /// <summary>
        /// Record count decoded from the ready notification; the collector uses it, and so do the
        /// start and progress events.
        /// </summary>
        private short _expectedCount;
        private TrendDataCollector _collector;
        /// <summary>
        /// Set by either callback and acted on by ExecuteAsync only after the stop frame, so the
        /// device is stopped before the error is raised.
        /// </summary>
        private CommandError _error;
        private bool _restarted;

        public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
            _readNameplateProcessor = new ReadNameplateProcessor(transporter);
        }

        protected override async Task<List<SmartSensorTrend>> ExecuteAsync(SmartSensorTrendRequest request)
        {
            // Cleared at the start of every run, because a restart calls this method again on the
            // same instance.
            _error = null;
            _restarted = false;
            _timestamp = request.Timestamp;
            _nameplate = request.Nameplate ?? await _readNameplateProcessor.ExecuteCommandAsync(null, false);
            if (_nameplate == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau)
                {
                    Code = ErrorLvdau.ReadNameplateFail
                });
            }
            _firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync(null, false);
            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau)
                {
                    Code = ErrorLvdau.ReadFirmwareFail
                });
            }

            _measurements = new List<SmartSensorTrend>();
            // The timestamp is sent little-endian; a timestamp of 0 is what the restart path uses.
            var ackData = SmartSensorRequestFactory.BuildStartProcessed(FrameProcessedId.TrendRead,
                ByteUtils.ToLittleEndian(_timestamp));
            await Transporter.WriteAndListenSingleNotifyAsync(ackData, OnReadyAsync, this, 5);
            // True only when OnReadyAsync ran a nested read, which has already written its own
            // stop frame and raised its own events.
            if (_restarted)
            {
                return _measurements;
            }
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            if (_error == null )
            {
                Listeners.DispatchEvents(p => { p.OnTrendEnd(_measurements); });
            } else
            {
                ThrowErrorEvents(_error);
            }
            return _measurements;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Bytes 1 and 2 of the ready notification hold the record count.
            _expectedCount = SmartSensorDecoder.DecodeDataSize(data[1], data[2]);
            if (_expectedCount == 0)
            {
                _error = new CommandError(CommandErrorType.Lvdau)
                    {
                        Code = ErrorLvdau.EmptyData
                    };
            } 
            else if (_expectedCount == 720 && _timestamp != 0)
            {
                await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
                // This nested run overwrites the shared fields and raises its own end or error
                // events; the outer run then returns its list without a second stop or dispatch.
                await ExecuteAsync(new SmartSensorTrendRequest()
                {
                    Timestamp = 0,
                    Nameplate = _nameplate,
                    FirmwareVersion = _firmwareVersion
                });
                // Set after the nested call returns, because the nested ExecuteAsync resets
                // _restarted to false when it starts.
                _restarted = true;
            }
            else
            {
                Listeners.DispatchEvents(p => { p.OnTrendStart(_expectedCount); });

                // A fresh collector is built for each run, sized by the expected count and told
                // the firmware version.
                _collector = new TrendDataCollector(_firmwareVersion, _expectedCount);
                var cmd = SmartSensorRequestFactory.BuildRequestFrame(2, FrameProcessedId.TrendRead);
                await Transporter.WriteAndListenNotifyUntilCompletedAsync(cmd, OnResponseAsync, this, 3);
            }
            // Returning false ends the single-notification listen.
            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            // Bytes 1 and 2 of each frame hold the sequence number, and the payload starts at byte
            // 3.
            var rxSequenceNumber = ByteUtils.ToLittleEndian(BitConverter.ToInt16(data, 1));
            // On a mismatch, false stops listening; the outer run then writes the stop frame and
            // raises SequenceMismatch.
            if (rxSequenceNumber != _collector.GetNextSequenceNumber())
            {
                _error = new CommandError(CommandErrorType.Lvdau)
                {
                    Code = ErrorLvdau.SequenceMismatch
                };
                return Task.FromResult(false);
            }

            _collector.Collect(data.Skip(3).ToArray(), rxSequenceNumber);
            // Each time the collector reports a sequence start, the last trend is decoded with the
            // selected motor config, appended and reported as progress.
            if (_collector.IsSequenceStart())
            {
                var m = SmartSensorDecoder.BuildTrend(_collector.GetLastTrend(), SensorUtils.GetSelectedMotorConfig(_nameplate), _firmwareVersion);
                _measurements.Add(m);
                Listeners.DispatchEvents(p => p.OnTrendProgress(m, rxSequenceNumber, _expectedCount));
            }

            if (_collector.IsComplete())
            {
                return Task.FromResult(false);
            }

            // True keeps the listen going for the next frame.
            return Task.FromResult(true);
        }
    }
}
