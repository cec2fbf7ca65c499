/*
 * Recognizes advertisements from this sensor type and turns them into Device models.
 * IsDeviceTypeMatching needs a non-empty advertised name and a service-UUID record whose bytes,
 * written as hex, equal "180A". ResolveDeviceModel runs that check first and returns null on a
 * mismatch. It also declares the Bluetooth LE link settings: pairing is required and a 247-byte
 * MTU is requested.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations
{
    [RegisterDeviceConfig("CoMoDeviceType", typeof(CoMoConfig))]
    internal class CoMoConfig : DeviceConfig
    {
        private const string ServiceClassUUID = "180A";

        protected const byte MotorType = 0x01;
        protected const byte PumpType = 0x02;

        public const bool IsConnectionRequired = true;

        public override DeviceType DeviceType => CoMoDeviceType.Instance;

        public override CommunicationType CommunicationType => CommunicationType.BluetoothLE;

        public override bool IsPairingRequiredToCommunicate => true;

        public override int? RequestedMtuSize => 247;

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            if (!IsDeviceTypeMatching(discoveredDevice))
            {
                return null;
            }
            var bleDevice = discoveredDevice as IBleDevice;
            // The advertised name is also used as the serial number.
            return Device.Create(bleDevice, DeviceType, GetSerialNumber(bleDevice));
        }

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;

            // A null or non-BLE object fails the name check before any record is read.
            return !string.IsNullOrEmpty(bleDevice?.Name) && GetServiceClassUUID(bleDevice).Equals(ServiceClassUUID);
        }

        internal string GetSerialNumber(IBleDevice bleDevice) => bleDevice.Name;

        private string GetServiceClassUUID(IBleDevice bleDevice)
        {
            // Only the first complete 16- or 128-bit UUID list is read, so a record listing
            // several UUIDs gives a longer string that cannot equal "180A".
            var record = bleDevice?.AdvertisementRecords?.FirstOrDefault(a =>
                a.Type == BleAdvertisementRecordType.CompleteListOf16BitServiceClassUuids ||
                a.Type == BleAdvertisementRecordType.CompleteListOf128BitServiceClassUuids);
            if (record == null)
            {
                return string.Empty;
            }

            // Data bytes {0x18, 0x0A} become "18-0A" and then "180A".
            return BitConverter.ToString(record.Data?.ToArray()).Replace("-", "");
        }
    }
}
