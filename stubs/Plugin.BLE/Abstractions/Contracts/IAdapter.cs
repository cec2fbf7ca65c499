// Stand-in for Plugin.BLE: the adapter that scans for and connects to peripherals.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Abstractions.Contracts
{
    public interface IAdapter
    {
        ScanMode ScanMode { get; set; }

        bool IsScanning { get; }

        IReadOnlyList<IDevice> ConnectedDevices { get; }

        /// <summary>
        /// Raised for each advertisement of a device the scan's filter accepted.
        /// </summary>
        event EventHandler<DeviceEventArgs> DeviceAdvertised;

        Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceGuid, ConnectParameters connectParameters = default(ConnectParameters), CancellationToken cancellationToken = default(CancellationToken));

        Task DisconnectDeviceAsync(IDevice device);

        /// <summary>
        /// Completes when the scan ends: after its timeout, or when cancelled or stopped.
        /// </summary>
        Task StartScanningForDevicesAsync(Func<IDevice, bool> deviceFilter = null, CancellationToken cancellationToken = default(CancellationToken));

        Task StopScanningForDevicesAsync();
    }
}
