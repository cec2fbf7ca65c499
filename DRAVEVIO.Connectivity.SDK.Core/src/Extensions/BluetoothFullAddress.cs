/*
 * Pairs the address written to with the address listened on, each made of a service id and a
 * characteristic id.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    class BluetoothFullAddress
    {
        /// <summary>
        /// A single service and characteristic serve for both writing and listening.
        /// </summary>
        public BluetoothFullAddress(Guid serviceId, Guid characteristicId) : this(serviceId, characteristicId, serviceId, characteristicId)
        {

        }
        /// <summary>
        /// Writes and listens on different characteristics of the same service.
        /// </summary>
        public BluetoothFullAddress(Guid serviceId, Guid writeCharacteristicId, Guid listenCharacteristicId) : this(serviceId, writeCharacteristicId, serviceId, listenCharacteristicId)
        {

        }
        public BluetoothFullAddress(Guid writeServiceId, Guid writeCharacteristicId, Guid listenServiceId, Guid listenCharacteristicId)
        {
            WriteAddress = new BluetoothAddress(writeServiceId, writeCharacteristicId);
            ListenAddress = new BluetoothAddress(listenServiceId, listenCharacteristicId);
        }

        public BluetoothAddress WriteAddress { get; }
        public BluetoothAddress ListenAddress { get; }
    }
}
