using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args
{
    /// <summary>
    /// Device event arguments.
    /// </summary>
    internal class BleDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BleDeviceEventArgs"/> class.
        /// </summary>
        /// <param name="device">Device.</param>
        public BleDeviceEventArgs(IBleDevice device)
        {
            // Stored as passed, with no null check. BluetoothScanner matches this device against
            // the device types being scanned for.
            Device = device;
        }

        /// <summary>
        /// Gets the native device.
        /// </summary>
        public IBleDevice Device { get; }
    }
}
