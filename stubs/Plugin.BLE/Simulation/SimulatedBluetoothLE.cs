// Stand-in for Plugin.BLE: the Bluetooth LE stack and adapter of this machine. Its peripherals are
// simulated sensors; each advertises about once a second while a scan runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Simulation
{
    /// <summary>
    /// Simulates the Bluetooth LE stack and its adapter over a fixed list of simulated devices. A
    /// scan raises DeviceAdvertised once a second for each advertising device the filter accepts,
    /// until it is cancelled or 10 seconds pass. Connecting finds a device by id only while it
    /// advertises. Unlike Plugin.BLE, which reports the real adapter's state, this stub always
    /// reports Bluetooth as available and on.
    /// </summary>
    internal class SimulatedBluetoothLE : IBluetoothLE, IAdapter
    {
        private static readonly TimeSpan ScanTimeout = TimeSpan.FromSeconds(10);
        private static readonly TimeSpan AdvertisingInterval = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(5);

        private readonly IReadOnlyList<SimulatedDevice> _devices;
        private CancellationTokenSource _scanCancellation;

        public SimulatedBluetoothLE(IReadOnlyList<SimulatedDevice> devices)
        {
            _devices = devices;
        }

        public bool IsAvailable => true;

        public bool IsOn => true;

        public IAdapter Adapter => this;

        public ScanMode ScanMode { get; set; }

        public bool IsScanning { get; private set; }

        public IReadOnlyList<IDevice> ConnectedDevices => _devices.Where(d => d.State == DeviceState.Connected).ToList();

        public event EventHandler<DeviceEventArgs> DeviceAdvertised;

        public async Task StartScanningForDevicesAsync(Func<IDevice, bool> deviceFilter = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            _scanCancellation?.Cancel();
            var scan = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            scan.CancelAfter(ScanTimeout);
            _scanCancellation = scan;
            IsScanning = true;
            try
            {
                while (!scan.IsCancellationRequested)
                {
                    foreach (var device in _devices.Where(d => d.IsAdvertising))
                    {
                        if (!scan.IsCancellationRequested && (deviceFilter == null || deviceFilter(device)))
                        {
                            DeviceAdvertised?.Invoke(this, new DeviceEventArgs { Device = device });
                        }
                    }

                    await Task.Delay(AdvertisingInterval, scan.Token).ContinueWith(_ => { });
                }
            }
            finally
            {
                if (_scanCancellation == scan)
                {
                    IsScanning = false;
                }
            }
        }

        public Task StopScanningForDevicesAsync()
        {
            _scanCancellation?.Cancel();
            IsScanning = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// A device out of range is not found: the attempt fails after the connect timeout, or
        /// sooner when cancelled.
        /// </summary>
        public async Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceGuid, ConnectParameters connectParameters = default(ConnectParameters), CancellationToken cancellationToken = default(CancellationToken))
        {
            var device = _devices.FirstOrDefault(d => d.Id == deviceGuid && d.IsAdvertising);
            if (device == null)
            {
                await Task.Delay(ConnectTimeout, cancellationToken);
                throw new TimeoutException("Device " + deviceGuid + " not found");
            }

            device.Connect();
            return device;
        }

        public Task DisconnectDeviceAsync(IDevice device)
        {
            (device as SimulatedDevice)?.Disconnect();
            return Task.CompletedTask;
        }
    }
}
