/*
 * Recognises ambient sensors among discovered Bluetooth LE devices and builds their device models.
 * The first service-data advertisement record is turned into an upper-case hex string of two
 * characters per byte. A device matches when that string is 44 characters long and holds the
 * expected UID at a fixed offset. Its unique id is then built from ten hex characters taken
 * further along the same string.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations
{
    using System;
    using System.Linq;

    using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
    using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;
    using DRAVEVIO.Connectivity.SDK.Core.Config;
    using DRAVEVIO.Connectivity.SDK.Core.Model;

    /// <summary>
    /// AmbientSensor(tm) configuration.
    /// </summary>
    [RegisterDeviceConfig("AmbientSensorDeviceType", typeof(AmbientSensorConfig))]
    internal class AmbientSensorConfig : DeviceConfig
    {
        /// <summary>
        /// The command factory also defaults isConnectionRequired to false.
        /// </summary>
        public const bool IsConnectionRequired = false;

        /// <summary>
        /// Compared against hex characters 8 to 27 of the advertisement string.
        /// </summary>
        private const string AmbientSensorUID = "1000800000805F9B0131";
        /// <summary>
        /// 44 hex characters equal a 22-byte service-data record.
        /// </summary>
        private const int FullPackageLength = 44;
        /// <summary>
        /// Eight hex characters, which is four bytes, are skipped before the UID.
        /// </summary>
        private const int EddystonePrefixLength = 8;
        /// <summary>
        /// Ten hex characters, which is five bytes.
        /// </summary>
        private const int MacAdressLength = 10;

        public override DeviceType DeviceType => AmbientSensorDeviceType.Instance;

        public override CommunicationType CommunicationType => CommunicationType.BluetoothLE;

        public override bool IsPairingRequiredToCommunicate => false;

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            // Returns null for non-matching devices, so callers can offer every discovered device
            // to each registered config.
            if (!this.IsDeviceTypeMatching(discoveredDevice))
            {
                return null;
            }

            // This cast cannot yield null here, because matching has already needed an IBleDevice.
            var bleDevice = discoveredDevice as IBleDevice;
            // For example, if characters 30 to 39 are 0123456789, the id becomes A1-0123456789.
            var uniqueId = "A1-" + this.GetMacAddress(discoveredDevice);
            
            return Device.Create(bleDevice, this.DeviceType, uniqueId);
        }

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var advData = this.GetAdvDataAsString(discoveredDevice);

            // The length check runs before Substring, so shorter records return false instead of
            // throwing.
            return advData != null && 
                    advData.Length == AmbientSensorConfig.FullPackageLength && 
                    advData.Substring(EddystonePrefixLength, AmbientSensorUID.Length) == AmbientSensorUID;
        }

        private string GetMacAddress(object discoveredDevice)
        {
            var advData = this.GetAdvDataAsString(discoveredDevice);

            if (advData != null)
            {
                // Mac address position = 8 characters Eddystone UID prefix + 20 UID hex characters + 2 XX hex characters
                var macAddressStartIndex = EddystonePrefixLength + AmbientSensorUID.Length + 2;
                // The start index is 8 + 20 + 2 = 30. This reads characters 30 to 39, which are
                // bytes 15 to 19.
                return advData.Substring(macAddressStartIndex, MacAdressLength);
            }

            return null;
        }

        private string GetAdvDataAsString(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;
            // Yields null when the object is not an IBleDevice, has no records, or has no
            // service-data record. Only the first such record is used.
            var advData = bleDevice?.AdvertisementRecords?.FirstOrDefault(p => p.Type == BleAdvertisementRecordType.ServiceData);

            if (advData != null)
            {
                // BitConverter gives a form like 0A-FF, and removing the dashes leaves 0AFF.
                return BitConverter.ToString(advData.Data).Replace("-", "");
            }

            return null;
        }
    }
}
