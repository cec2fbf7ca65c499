/*
 * Pairs a service Guid with a characteristic Guid, so that one immutable value locates a single
 * Bluetooth LE characteristic.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth
{
    internal class BluetoothAddress
    {
        public BluetoothAddress(Guid serviceId, Guid characteristicId)
        {
            this.ServiceId = serviceId;
            this.CharacteristicId = characteristicId;
        }

        public Guid ServiceId { get; }

        public Guid CharacteristicId { get; }
    }
}
