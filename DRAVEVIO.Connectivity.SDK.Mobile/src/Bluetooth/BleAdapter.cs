/*
 * Presents the shared Plugin.BLE adapter at CrossBluetoothLE.Current as the SDK's IBleAdapter.
 * Each property and call forwards to that plugin adapter, and PluginMapper turns plugin devices
 * and event args into SDK types on the way back. The only state kept here maps caller handlers to
 * the wrappers subscribed to the plugin's advertisement event.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PC = Plugin.BLE.Abstractions;
using Args = DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;


namespace DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth
{
    internal class BleAdapter : IBleAdapter
    {
        #region Memebers
        
        /// <summary>
        /// Keyed by the caller's handler, holding the wrapper actually attached to the plugin
        /// event, so remove can detach the same delegate instance that add attached.
        /// </summary>
        private readonly Dictionary<object, EventHandler<PC.EventArgs.DeviceEventArgs>> _deviceAdvertisedDict;

        #endregion
        #region Constructors

        public BleAdapter()
        {
            _deviceAdvertisedDict = new Dictionary<object, EventHandler<PC.EventArgs.DeviceEventArgs>>();
        }

        #endregion

        #region Properties

        public Args.BleScanMode ScanMode
        {
            get
            {
                // Numeric cast between the two enums, so their members must keep matching
                // underlying values; the setter relies on the same.
                return (Args.BleScanMode)Plugin.BLE.CrossBluetoothLE.Current.Adapter.ScanMode;
            }
            set
            {
                Plugin.BLE.CrossBluetoothLE.Current.Adapter.ScanMode = (PC.Contracts.ScanMode)value;
            }
        }

        public IList<IBleDevice> ConnectedDevices
        {
            get
            {
                // Mapped on every read, so each access yields fresh BleDevice wrappers around the
                // currently connected plugin devices.
                return PluginMapper.Map<IList<IBleDevice>>(Plugin.BLE.CrossBluetoothLE.Current.Adapter.ConnectedDevices);
            }
        }

        public bool IsScanning => Plugin.BLE.CrossBluetoothLE.Current.Adapter.IsScanning;

        #endregion

        #region Public Methods

        public event EventHandler<Args.BleDeviceEventArgs> DeviceAdvertised
        {
            add
            {
                // A handler already present keeps its first wrapper; adding it again subscribes
                // that wrapper a second time, and one remove detaches one copy and drops the
                // entry.
                if (!_deviceAdvertisedDict.ContainsKey(value))
                {
                    _deviceAdvertisedDict.Add(
                        value,
                        (s, e) =>
                        {
                            value?.Invoke(s, PluginMapper.Map<Args.BleDeviceEventArgs>(e));
                        });
                }
                Plugin.BLE.CrossBluetoothLE.Current.Adapter.DeviceAdvertised += _deviceAdvertisedDict[value];
            }
            remove
            {
                if (_deviceAdvertisedDict.ContainsKey(value))
                {
                    Plugin.BLE.CrossBluetoothLE.Current.Adapter.DeviceAdvertised -= _deviceAdvertisedDict[value];
                    _deviceAdvertisedDict.Remove(value);
                }
            }
        }

        public async Task<IBleDevice> ConnectToDeviceAsync(Guid deviceGuid, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Connects by Guid with default ConnectParameters; the returned plugin device is
            // wrapped as a BleDevice by the mapper.
            var bleDevice = await Plugin.BLE.CrossBluetoothLE.Current.Adapter.ConnectToKnownDeviceAsync(deviceGuid, new PC.ConnectParameters(), cancellationToken);
            return PluginMapper.Map<IBleDevice>(bleDevice);
        }

        public async Task DisconnectDeviceAsync(IBleDevice bleDevice)
        {
            // The mapper unwraps a BleDevice to the plugin device it holds, so the argument should
            // be an instance this layer created.
            var pluginDevice = PluginMapper.Map<PC.Contracts.IDevice>(bleDevice);
            await Plugin.BLE.CrossBluetoothLE.Current.Adapter.DisconnectDeviceAsync(pluginDevice);
        }

        public async Task StartScanningForDevicesAsync(DeviceFilterDelegate deviceFilter = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            await Plugin.BLE.CrossBluetoothLE.Current.Adapter.StartScanningForDevicesAsync(
                deviceFilter: device =>
                {
                    // A null filter accepts every device; otherwise each device is wrapped as a
                    // BleDevice for the SDK filter, and the device type it reports is discarded.
                    if (deviceFilter == null) return true;

                    IBleDevice pluginDevice = PluginMapper.Map<IBleDevice>(device);
                    Core.Model.DeviceType deviceType;

                    return deviceFilter(pluginDevice, out deviceType);
                },
                cancellationToken: cancellationToken);
        }

        public async Task StopScanningForDevicesAsync()
        {
            await Plugin.BLE.CrossBluetoothLE.Current.Adapter.StopScanningForDevicesAsync();
        }

        #endregion
    }
}
