/*
 * Writes EdwinSettings to the settings characteristic only after a nested
 * ReadFirmwareRevisionProcessor, built on the same transporter, returns a revision of at least
 * FirmwareVersions.Ver2019_04_03_2. If the revision is null or older, no write is sent, an error
 * is passed to ThrowErrorEvents, and false is returned. Otherwise OnResultReceivedAsync sets
 * _result and notifies listeners, as in the other writers.
 */
using System;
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
    internal class WriteSettingsProcessor : EdwinProcessor<EdwinSettings, bool, IWriteSettingsListener>
    {
        /// <summary>
        /// Created once in the constructor and reused for every settings write on this instance.
        /// </summary>
        private readonly ReadFirmwareRevisionProcessor _readFirmwareRevisionProcessor;

        private bool _result;

        public WriteSettingsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareRevisionProcessor = new ReadFirmwareRevisionProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(EdwinSettings settings)
        {
            _result = false;
            // Firmware is checked before encoding, so a device below the required revision never
            // receives the settings bytes.
            var version = await _readFirmwareRevisionProcessor.ExecuteCommandAsync();
            
            // A null revision is reported as FirmwareCouldNotBeRead and is never compared.
            if(version!=null){
                if (version >= FirmwareVersions.Ver2019_04_03_2)
                {
                    var data = EdwinEncoder.EncodeSettings(settings);
                    await Transporter.WriteToCharacteristicAsync(Characteristics.Settings, data, OnResultReceivedAsync,
                        this);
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
            return _result;
        }

        private Task<bool> OnResultReceivedAsync()
        {
            _result = true;
            Listeners.DispatchEvents(p => p.OnSettingsWriteComplete());
            return Task.FromResult(false);
        }
    }
}
