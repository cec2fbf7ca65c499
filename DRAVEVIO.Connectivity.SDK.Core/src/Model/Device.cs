/*
 * Snapshot of a discovered Bluetooth device whose identity is its internal Id. The constructor is
 * private, so instances come only from Create.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;

namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    public class Device
    {
        Device()
        { }

        //
        // Public data
        //
        public string Name { get; set; }

        public int SignalStrength { get; set; }

        public DeviceType DeviceType { get; set; }

        //
        // Properties and method for InternalUse
        //

        /// <summary>
        /// Should not be used outside of the SDK
        /// </summary>
        internal Guid Id { get; set; }

        /// <summary>
        /// Should not be used outside of the SDK
        /// </summary>
        internal object DiscoveredDevice { get; set; }

        /// <summary>
        /// Copies the id and signal strength from the BLE device and keeps the device itself as
        /// DiscoveredDevice. A name passed in overrides the advertised one.
        /// </summary>
        internal static Device Create(IBleDevice bleDevice, DeviceType deviceType, string name = null) => new Device
        {
            Id = bleDevice.Id,
            DeviceType = deviceType,
            DiscoveredDevice = bleDevice,
            Name = name ?? bleDevice.Name,
            SignalStrength = bleDevice.Rssi,
        };

        /// <summary>
        /// Overwrites every field, Id included, so an existing instance is refreshed in place.
        /// </summary>
        internal void UpdateValuesWith(Device device)
        {
            Id = device.Id;
            Name = device.Name;
            SignalStrength = device.SignalStrength;
            DeviceType = device.DeviceType;
            DiscoveredDevice = device.DiscoveredDevice;
        }

        /// <summary>
        /// Equality and hashing use only Id, so a null or a non-Device compares unequal. Changing
        /// Id affects hash-based lookups.
        /// </summary>
        public override bool Equals(object obj) => Id.Equals((obj as Device)?.Id);
        public override int GetHashCode() => Id.GetHashCode();
    }
}
