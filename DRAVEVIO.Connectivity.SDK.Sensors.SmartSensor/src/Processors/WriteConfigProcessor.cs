/*
 * Writes a tag configuration to the sensor in stages: it reads the firmware first, encodes the
 * config with that firmware, then sends a start frame for the config-write process. When the
 * sensor notifies, it streams the encoded data in chunks until done, and a stop frame closes the
 * exchange. The ConfigWriter is kept in a field because the notify callback, not ExecuteAsync,
 * drains it.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using System.Threading.Tasks;


namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    internal class WriteConfigProcessor : LvdauProcessor<SmartSensorTagConfig, bool, IWriteConfigListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private ConfigWriter _configWriter;

        public WriteConfigProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            // Built on the same transporter, so the firmware read shares this processor's
            // Bluetooth link.
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(SmartSensorTagConfig config)
        {
            var firmware = await _readFirmwareProcessor.ExecuteCommandAsync(null, false);
            if (firmware == null)
            {
                // When no firmware comes back, listeners get error code 0x142, nothing is
                // written and the method returns false.
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = ErrorLvdau.ReadFirmwareFail });
                return false;
            }

            var data = SmartSensorEncoder.EncodeWriteTagConfig(config, firmware);
            // A fresh writer is made for each run, so a partly sent payload from an earlier run is
            // never resumed.
            _configWriter = new ConfigWriter(data);
            var req = SmartSensorRequestFactory.BuildStartProcessed(FrameProcessedId.ConfigWrite, 0);
            await Transporter.WriteAndListenSingleNotifyAsync(req, OnRequestAsync, this, 2);
            // Sent once the callback has finished writing every chunk; no reply to the chunks is
            // checked before the method returns true.
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            return true;
        }

        private async Task<bool> OnRequestAsync(byte[] data)
        {
            // The loop ends only if each BuildWriteConfigRequest call advances _configWriter
            // toward completion.
            while (!_configWriter.IsComplete())
            {
                var req = SmartSensorRequestFactory.BuildWriteConfigRequest(_configWriter);
                await Transporter.WriteAsync(req);
            }
            return false;
        }
    }
}
