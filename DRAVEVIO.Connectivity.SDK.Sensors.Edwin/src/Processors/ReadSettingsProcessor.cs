/*
 * Reads the sensor settings only when the firmware is new enough. It first runs a
 * ReadFirmwareRevisionProcessor on the same transporter and compares the result with
 * FirmwareVersions.Ver2019_04_03_2, and only then reads the settings characteristic. The read
 * callback decodes the bytes into _settings, which is dispatched to the listeners and returned. On
 * the other paths an error event is raised instead of reading.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadSettingsProcessor : EdwinProcessor<object, EdwinSettings, IReadSettingsListener>
    {
        private readonly ReadFirmwareRevisionProcessor _readFirmwareRevisionProcessor;

        private EdwinSettings _settings;

        public ReadSettingsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            // The firmware check reuses this processor's transporter.
            _readFirmwareRevisionProcessor = new ReadFirmwareRevisionProcessor(transporter);
        }

        protected override async Task<EdwinSettings> ExecuteAsync(object data)
        {
            var firmwareVersion = await _readFirmwareRevisionProcessor.ExecuteCommandAsync();

            // A null result means the firmware revision could not be read, and this is reported as
            // FirmwareCouldNotBeRead.
            if (firmwareVersion != null)
            {
                // The cast to EdwinVersion makes the revision comparable with the minimum version;
                // older firmware gets FeatureNotSupported and no settings read.
                if ((EdwinVersion)firmwareVersion >= FirmwareVersions.Ver2019_04_03_2)
                {
                    await Transporter.ReadFromCharacteristicAsync(Characteristics.Settings, OnDataReceivedAsync, this);

                    Listeners.DispatchEvents(p =>
                    {
                        p.OnSettingsRead(_settings);
                    });
                }
                else
                {
                    ThrowErrorEvents(new EdwinError(EdwinErrorType.FeatureNotSupported));
                }
            }
            else
            {
                ThrowErrorEvents(new EdwinError(EdwinErrorType.FirmwareCouldNotBeRead));
            }

            // On either error path no settings are read, so this returns whatever _settings
            // already holds.
            return _settings;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            _settings = EdwinDecoder.BuildSettings(data);

            return Task.FromResult(false);
        }
    }
}
