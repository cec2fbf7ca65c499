using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;

namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts
{
    /// <summary>
    /// Scan filter for a found device. It returns true to keep the device and reports the matched
    /// device type through deviceType. As an out parameter, deviceType must be assigned on every
    /// path, including when the filter returns false. BluetoothScanner assigns null when no device
    /// config matches. StartScanningForDevicesAsync also accepts a null filter, because null is its
    /// default value.
    /// </summary>
    internal delegate bool DeviceFilterDelegate(IBleDevice device, out Core.Model.DeviceType deviceType);

    /// <summary>
    /// Bluetooth adapter contract.
    /// </summary>
    internal interface IBleAdapter
    {
        /// <summary>
        /// Gets or sets the native mode of the adapter.
        /// </summary>
        /// <value>The native mode.</value>
        BleScanMode ScanMode { get; set; }
        /// <summary>
        /// Tries to connect to the peripheral.
        /// </summary>
        /// <returns>The peripheral async.</returns>
        /// <param name="deviceGuid">Device GUID.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        Task<IBleDevice> ConnectToDeviceAsync(Guid deviceGuid, CancellationToken cancellationToken=new CancellationToken());
        /// <summary>
        /// Tries to disconnect to the peripheral.
        /// </summary>
        /// <returns>The peripheral async.</returns>
        /// <param name="device">Device to disconnect.</param>
        Task DisconnectDeviceAsync(IBleDevice device);
        /// <summary>
        /// Gets the devices that are currently connected.
        /// </summary>
        /// <value>The connected devices.</value>
        IList<IBleDevice> ConnectedDevices { get; }
        /// <summary>
        /// Gets a value indicating whether this instance is scanning.
        /// </summary>
        /// <value><c>true</c> if this instance is scanning; otherwise, <c>false</c>.</value>
        bool IsScanning { get; }
        /// <summary>
        /// Scan a peripherial.
        /// </summary>
        /// <param name="deviceFilter">working parameter</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        Task StartScanningForDevicesAsync(DeviceFilterDelegate deviceFilter = null, 
            CancellationToken cancellationToken = new CancellationToken());
        /// <summary>
        /// Stops the scan async.
        /// </summary>
        Task StopScanningForDevicesAsync();
        /// <summary>
        /// Event fired off when a service has discovered you in passive mode or you have scanned a peripheral
        /// </summary>
        event EventHandler<Args.BleDeviceEventArgs> DeviceAdvertised;
    }
 }
