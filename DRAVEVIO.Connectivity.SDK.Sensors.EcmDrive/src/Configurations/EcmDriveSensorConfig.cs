/*
 * Recognises ECM drives among discovered Bluetooth LE devices and turns a match into a device
 * model. ResolveDeviceModel first calls IsDeviceTypeMatching, and reads the serial number only
 * after the match succeeds. Both steps use GetAdvertisementRecord, which picks the first
 * manufacturer-specific advertisement record.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations
{
    [RegisterDeviceConfig("EcmDriveDeviceType", typeof(EcmDriveSensorConfig))]
    internal class EcmDriveSensorConfig : DeviceConfig
    {
        /// <summary>
        /// Layout of the 20-byte manufacturer record: the serial number is bytes 4 to 14, and the
        /// checksum is two hex text characters in bytes 18 and 19.
        /// </summary>
        private const int SerialNumberIndex = 4;
        private const int SerialNumberLength = 11;
        private const int CheckSumIndex = 18;
        private const int CheckSumLength = 2;
        private const int AdvertisementLength = 20;

        public const bool IsConnectionRequired = true;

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
        /// The device must cast to IBleDevice. A device matches only if its name starts with
        /// "DRAVEVIO" and its advertisement checksum is valid.
        /// </summary>
        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;

            return bleDevice.Name != null && bleDevice.Name.StartsWith("DRAVEVIO") && ValidateCheckSum(bleDevice);
        }

        private string GetSerialNumber(IBleDevice bleDevice)
        {
            BleAdvertisementRecord record = GetAdvertisementRecord(bleDevice);
            if (record == null)
            {
                return string.Empty;
            }

            // Reached through ResolveDeviceModel only after ValidateCheckSum accepted a 20-byte
            // record, so bytes 4 to 14 exist.
            return System.Text.Encoding.UTF8.GetString(record.Data, SerialNumberIndex, SerialNumberLength);
        }

        private bool ValidateCheckSum(IBleDevice bleDevice)
        {
            byte[] data = GetAdvertisementRecord(bleDevice)?.Data;
            // Any record that is missing or not exactly 20 bytes fails the match.
            if (data != null && data.Length == AdvertisementLength)
            {
                byte sum = 8;
                // Bytes 0 to 17 become uppercase hex text without dashes. For example, a byte 0x1A
                // adds '1' (0x31) plus 'A' (0x41), which is 0x72, to the sum. The sum starts at 8
                // and wraps modulo 256 because it is a byte.
                string dataToSum = BitConverter.ToString(data.ToArray<byte>(), 0, data.ToArray<byte>().Length - 2);
                dataToSum = dataToSum.Replace("-", "");

                for (int i = 0; i < dataToSum.Length; i++)
                {
                    sum += (byte)dataToSum[i];
                }

                string checkSum = System.Text.Encoding.UTF8.GetString(data, CheckSumIndex, 2);
                int parsedCheckSum;
                // The two checksum characters parse as hex, so "7F" gives 127, and this must equal
                // the sum. Non-hex characters make TryParse fail, and the method returns false.
                return int.TryParse(checkSum, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out parsedCheckSum) && sum == parsedCheckSum;
            }
            return false;
        }

        private static BleAdvertisementRecord GetAdvertisementRecord(IBleDevice bleDevice)
        {
            // A null device or a null record list yields null here. GetSerialNumber then returns
            // an empty string, and ValidateCheckSum returns false.
            return bleDevice?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData);
        }

        public override DeviceType DeviceType { get; } = EcmDriveDeviceType.Instance;
        public override CommunicationType CommunicationType { get; } = CommunicationType.BluetoothLE;
        public override bool IsPairingRequiredToCommunicate { get; } = true;
    }
}
