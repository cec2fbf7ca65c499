/*
 * Opens and closes Bluetooth LE links through the platform adapter and reports each outcome to one
 * optional listener. OpenConnectionAsync either connects and negotiates the MTU, retrying until
 * ConnectionTimeout, or reuses the object found during discovery. Either way it wraps the result
 * in a BluetoothDeviceConnection. Links opened by connecting are remembered so that
 * CloseConnectionAsync can disconnect them later. ConnectionTimeout and the listener are read
 * while a connection is being opened, so they should be set before the call.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth
{
    internal class BluetoothConnector : IConnector
    {
        private readonly IPlatformServices _platformServices;
        private readonly IBleManager _bluetoothLE;
        /// <summary>
        /// Holds only the links opened with pairWithDevice, keyed by the Device as its own equality
        /// defines; CloseConnectionAsync acts only on these entries.
        /// </summary>
        private readonly Dictionary<Device, IBleDevice> _connectedDevices;
        private IConnectionListener _listener;

        public BluetoothConnector()
        {
            _platformServices = ConnectivityCoreSdk.PlatformServices;
            _bluetoothLE = _platformServices.ResolveBluetoothLE();
            _connectedDevices = new Dictionary<Device, IBleDevice>();
        }

        public async Task<IDeviceConnection> OpenConnectionAsync(Device device, bool pairWithDevice)
        {
            IBleDevice connectedDevice = null;
            if (pairWithDevice)
            {
                // Because the loop is a do-while, at least one attempt always runs; if
                // ConnectionTimeout is left at its default of zero, exactly one attempt runs.
                // Failed attempts are logged and retried, so a 20 second timeout with 5 second
                // attempts allows about four tries.
                var stopwatch = Stopwatch.StartNew();

                // Expiry time for BLE connection request seems to be quite high. This is handled by continuously trying to connect regardless of expiry until the expected ConnectionTimeout.
                // A Timeout of 5 seconds add a bit of delay before connecting where as Timeout.InfiniteTimeSpan has no delay.
                do
                {
                    try
                    {
                        LogUtils.Log("Connecting to device: " + device.Name, LogLevel.Info);

                        // On Android the token never cancels, so one attempt can last as long as
                        // the adapter allows. On other platforms each attempt is cut off after 5
                        // seconds.
                        var cancellationToken = _platformServices.Platform == PlatformType.Android
                                              ? new CancellationTokenSource()
                                              : new CancellationTokenSource(TimeSpan.FromSeconds(5));

                        connectedDevice = await _bluetoothLE.Adapter.ConnectToDeviceAsync(device.Id, cancellationToken.Token);
                        // If MTU negotiation throws, connectedDevice is already set, so the
                        // failure is only logged and the loop still ends with a usable connection.
                        await this.SetMtuSizeAsync(connectedDevice, device.DeviceType);
                    }
                    catch (Exception ex)
                    {
                        LogUtils.Log(ex.Message ?? "", LogLevel.Error);
                    }
                } while (connectedDevice == null && stopwatch.Elapsed < this.ConnectionTimeout);

                stopwatch.Stop();
            }
            else
            {
                // Without pairing, the object captured during discovery is reused as it is. It is
                // not added to _connectedDevices, so CloseConnectionAsync will not disconnect it.
                // A discovered object that is not an IBleDevice leads to the failure path.
                connectedDevice = device.DiscoveredDevice as IBleDevice;
            }

            if (connectedDevice != null)
            {
                if (pairWithDevice)
                {
                    // Assigning through the indexer replaces any earlier link for the same device
                    // instead of throwing.
                    _connectedDevices[device] = connectedDevice;
                }

                var deviceConnection = this.ResolveDeviceConnection(device, connectedDevice);
                this.DispatchConnected(device, deviceConnection);
                return deviceConnection;
            }

            // Reached when every attempt failed within the timeout, or when the discovered object
            // was missing; the caller gets null rather than an exception.
            this.DispatchConnectionFailed(device);
            return null;
        }

        public async Task<bool> CloseConnectionAsync(Device device)
        {
            // A device that is not tracked counts as closed: the method returns true and raises no
            // disconnected event.
            if (_connectedDevices.ContainsKey(device))
            {
                try
                {
                    await _bluetoothLE.Adapter.DisconnectDeviceAsync(_connectedDevices[device]);
                }
                catch (Exception ex)
                {
                    LogUtils.Log(ex.Message ?? "", LogLevel.Error);
                    return false;
                }
                finally
                {
                    // Runs even when the disconnect throws, so the entry is dropped and listeners
                    // hear of the disconnect while the method returns false.
                    _connectedDevices.Remove(device);
                    this.DispatchDisconnected(device);
                }
            }

            return true;
        }

        public void SetConnectorListener(IConnectionListener listener)
        {
            _listener = listener;
        }

        public TimeSpan ConnectionTimeout { get; set; }

        private BluetoothDeviceConnection ResolveDeviceConnection(Device device, IBleDevice connectedDevice)
        {
            return new BluetoothDeviceConnection(device, connectedDevice);
        }

        private void DispatchConnected(Device device, IDeviceConnection connection)
        {
            _listener?.OnDeviceConnected(device, connection);
        }

        private void DispatchDisconnected(Device device)
        {
            _listener?.OnDeviceDisconnected(device);
        }

        private void DispatchConnectionFailed(Device device)
        {
            _listener?.OnDeviceConnectionFailed(device);
        }

        private async Task SetMtuSizeAsync(IBleDevice connectedDevice, DeviceType deviceType)
        {
            // A null size from the platform becomes 0, which skips negotiation.
            var mtu = _platformServices.ResolveMtuSize(deviceType) ?? 0;

            if (mtu > 0 && _platformServices.Platform != PlatformType.iOS)
            {
                var negotiatedMtu = await connectedDevice.RequestMtuAsync(mtu);
                LogUtils.Log($"Negotiated MTU size is {negotiatedMtu} for device {connectedDevice.Name}", LogLevel.Debug);
            }
        }
    }
}
