/*
 * Reads the sensor's tag configuration, whose size depends on the firmware version, so the
 * firmware is read first through a ReadFirmwareProcessor on the same transporter. A
 * start-processed request then triggers OnReadyAsync, which requests the config in chunks at the
 * current byte offset until a collector sized for that firmware is full. OnResponseAsync adds each
 * payload and decodes the config once the collector is complete. ExecuteAsync then sends the stop
 * frame and raises an empty-data error if no config was decoded.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    #region

    #endregion

    internal class ReadConfigProcessor : LvdauProcessor<object, SmartSensorTagConfig, IReadConfigListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private ByteArrayCollector _collector;
        private SmartSensorTagConfig _tagConfig;
        private string _firmwareVersion;

        public ReadConfigProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<SmartSensorTagConfig> ExecuteAsync(object data)
        {
            // Without a firmware version the config size can't be known, so a null result raises
            // ReadFirmwareFail, sends no start request and returns the config field as it stands.
            _firmwareVersion = await _readFirmwareProcessor.ExecuteCommandAsync(null, false);

            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = ErrorLvdau.ReadFirmwareFail });
                return _tagConfig;
            }


            var request = SmartSensorRequestFactory.BuildStartProcessed(FrameProcessedId.ConfigRead, 0);
            await Transporter.WriteAndListenSingleNotifyAsync(request, OnReadyAsync, this, 5);
            // The stop frame is sent after the chunked read ends, whether or not the collector was
            // filled.
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            // A read that stopped early, on a response that added no bytes, leaves the config
            // unset and is reported as error 138 (no data).
            if (_tagConfig == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = ErrorLvdau.EmptyData });
            }

            return _tagConfig;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // A new collector is made on each ready reply, sized for the firmware version read in
            // ExecuteAsync.
            _collector = new ByteArrayCollector(SensorParameters.GetTagConfigSize(_firmwareVersion));

            // The loop keeps requesting until the collector is full, and stops early when a
            // response adds no bytes.
            while (!_collector.IsComplete())
            {
                // The count is taken before each request and compared after it; for example, 40
                // before and 40 after means nothing was added, and the loop ends.
                var received = _collector.GetRxCount();
                // The offset sent is the number of bytes received so far, so after a first 20-byte
                // chunk the next frame asks for data from offset 20.
                var next = SmartSensorRequestFactory.BuildRequestFrame(2, FrameProcessedId.ConfigRead, (byte)_collector.GetRxCount(), 0, 0);
                await Transporter.WriteAndListenSingleNotifyAsync(next, OnResponseAsync, this, 3);
                if (_collector.GetRxCount() == received)
                {
                    break;
                }
            }

            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            _collector.Collect(data.Skip(3).ToArray());
            // The config is built only from a full collector, so a partial read leaves the field
            // unset. Nothing is awaited here, so a completed task is returned.
            if (_collector.IsComplete())
            {
                _tagConfig = SmartSensorDecoder.BuildTagConfig(_collector.GetData(), _firmwareVersion);
            }
            return Task.FromResult(false);
        }
    }
}
