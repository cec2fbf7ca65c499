/*
 * Decodes the current trend from the connection's manufacturer-specific advertisement data, with
 * no characteristic read. The two-byte manufacturer id is dropped, 26 payload bytes are taken and,
 * when a key is given, decrypted by the platform services before decoding with the firmware
 * version. A missing or short record raises a NoResponse error and yields null.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadTrendCurrentProcessor : EdwinProcessor<EdwinTrendCurrentRequest, EdwinTrend, IReadTrendCurrentListener>
    {
        private const int ManufacturerIdLength = 2;
        private const int MeasurementDataLength = 26;

        public ReadTrendCurrentProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override Task<EdwinTrend> ExecuteAsync(EdwinTrendCurrentRequest request)
        {
            // When the conversion yields null, the payload is decoded without decryption.
            var decryptionKeyBytes = StringUtils.HexStringToByteArray(request.DecryptionKey);
            // Any missing link in the chain yields null, which the length check below treats as no
            // data; only the first manufacturer-specific record is used.
            var measurementData = Transporter.DeviceConnection?.Connection?.AdvertisementRecords?.FirstOrDefault(p => p.Type == BleAdvertisementRecordType.ManufacturerSpecificData)?.Data;
            if (measurementData != null && measurementData.Length >= MeasurementDataLength)
            {
                // Manufacturer id of 2 bytes is received in the measurement data
                var payloadBytesArray = measurementData.Skip(ManufacturerIdLength).Take(MeasurementDataLength).ToArray();
                if (decryptionKeyBytes != null)
                {
                    payloadBytesArray = DRAVEVIO.Connectivity.SDK.Core.ConnectivityCoreSdk.PlatformServices.DecryptEdwinAdvertisementData(payloadBytesArray, decryptionKeyBytes);
                }

                // Wrapped with Task.FromResult because all the work here is synchronous.
                return Task.FromResult(EdwinDecoder.BuildMeasurement(payloadBytesArray, request.FirmwareVersion));
            }

            ThrowErrorEvents(new EdwinError(EdwinErrorType.NoResponse));
            return Task.FromResult<EdwinTrend>(null);
        }
    }
}
