/*
 * Recognises a discovered Bluetooth LE device as an Edwin sensor from its advertisement records,
 * then turns it into a Device whose serial number comes from the same records. ResolveDeviceModel
 * first calls IsDeviceTypeMatching and returns null on a mismatch, then calls GetSerialNumber, so
 * the serial lookup runs only on records that passed the match. The registration attribute names
 * the same ID string that EdwinDeviceType reports.
 */
using System;
using System.Linq;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations
{
    [RegisterDeviceConfig("EdwinDeviceType", typeof(EdwinConfig))]
    internal class EdwinConfig : DeviceConfig
    {
        public const bool IsConnectionRequired = true;

        private const string ManufacturerId1 = "a5a5";
        private const string ManufacturerId2 = "bd06";

        private const int PackageIndex = 21;
        private const int AdvertisementDataLength = 26;

        public override DeviceType DeviceType => EdwinDeviceType.Instance;
        public override CommunicationType CommunicationType => CommunicationType.BluetoothLE;
        public override bool IsPairingRequiredToCommunicate => true;

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            if (!IsDeviceTypeMatching(discoveredDevice))
            {
                return null;
            }
            
            var bleDevice = discoveredDevice as IBleDevice;
            
            return Device.Create(bleDevice, DeviceType, GetSerialNumber(bleDevice));
        }

        /// <summary>
        /// Requires a record of type 255 whose 26 data bytes begin with a5 a5 or bd 06. The device
        /// is then accepted if a service data record is also present, or else if bits 4 to 6 of
        /// byte 21 are clear: 0x85 &amp; 0x70 is 0 and passes, while 0x95 &amp; 0x70 is 0x10 and
        /// fails.
        /// </summary>
        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;
            var ibeaconAdvertisementRecord = bleDevice?.AdvertisementRecords?.FirstOrDefault(a => (int) a.Type == 255);

            if (ibeaconAdvertisementRecord != null)
            {
                // A null Data becomes an empty string, which fails both prefix checks, so such a
                // record is rejected.
                var advertisementDataStringValue = ByteArrayToString(ibeaconAdvertisementRecord?.Data);

                var isFirstValueMatching =
                    advertisementDataStringValue.StartsWith(ManufacturerId1) ||
                    advertisementDataStringValue.StartsWith(ManufacturerId2);

                var isDataLengthMatching = ibeaconAdvertisementRecord?.Data?.Length == AdvertisementDataLength;

                if (isFirstValueMatching && isDataLengthMatching)
                {
                    var serviceDataAdvertisementRecord =
                        bleDevice?.AdvertisementRecords?.FirstOrDefault(a =>
                            a.Type == BleAdvertisementRecordType.ServiceData);

                    return serviceDataAdvertisementRecord != null ||
                           (ibeaconAdvertisementRecord.Data[PackageIndex] & 0x70) == 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Writes each byte as two lowercase hex digits, so {0xA5, 0x0F} becomes "a50f", matching
        /// the lowercase prefix constants.
        /// </summary>
        private string ByteArrayToString(byte[] data)
        {
            if (data == null)
            {
                return string.Empty;
            }
            
            var sb = new StringBuilder(data.Length * 2);

            foreach (var byteValue in data)
            {
                sb.AppendFormat("{0:x2}", byteValue);
            }

            return sb.ToString();
        }

        private string GetSerialNumber(IBleDevice bleDevice)
        {
            var serviceDataAdvertisementRecord =
                bleDevice?.AdvertisementRecords?.FirstOrDefault(a =>
                    a.Type == BleAdvertisementRecordType.ServiceData);

            if (serviceDataAdvertisementRecord != null)
            {
                // The first two service data bytes are skipped and ByteUtils.ToUInt32 converts
                // what follows; the result is formatted as a decimal string.
                var serviceDataOffset = 2;
                return Convert.ToString(ByteUtils.ToUInt32(serviceDataAdvertisementRecord.Data.Skip(serviceDataOffset).ToArray()));
            }
            
            // The type 255 record passed the 26 byte length check, so skipping 22 bytes leaves
            // exactly four, indices 22 to 25, for the 32 bit serial.
            var ibeaconOffset = 22;
            var ibeaconAdvertisementRecord = bleDevice?.AdvertisementRecords?.FirstOrDefault(a => (int) a.Type == 255);
            
            return Convert.ToString(ByteUtils.ToUInt32(ibeaconAdvertisementRecord.Data.Skip(ibeaconOffset).ToArray()));
        }
    }
}
