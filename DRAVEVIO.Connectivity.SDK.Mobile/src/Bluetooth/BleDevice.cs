/*
 * Wraps one Plugin.BLE device behind the SDK's IBleDevice, reading identity, signal and state
 * straight from it and turning its services and advertisement records into SDK types through
 * PluginMapper. Service lookups go through InvokePluginTaskAsync so disconnect failures become
 * DeviceConnectionException.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Mobile.Utils;
using PC = Plugin.BLE.Abstractions.Contracts;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth
{
    internal class BleDevice : IBleDevice
    {

        #region Members

        private readonly PC.IDevice _device;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="BleDevice"/> class.
        /// </summary>
        public BleDevice(PC.IDevice device)
        {
            _device = device;
        }

        #endregion

        #region Properties

        public Guid Id => _device.Id;

        public string Name => _device.Name;

        public int Rssi => _device.Rssi;

        public object NativeDevice => _device.NativeDevice;

        /// <summary>
        /// Numeric cast between the plugin's and the SDK's state enums, so both must keep matching
        /// values.
        /// </summary>
        public BleDeviceState State => (BleDeviceState)_device.State;

        /// <summary>
        /// Read by PluginMapper's BleDevice-to-IDevice conversion, which lets DisconnectDeviceAsync
        /// hand the original plugin device back to the plugin.
        /// </summary>
        internal PC.IDevice PluginDevice => _device;

        /// <summary>
        /// Mapped on every read into a new list of SDK records.
        /// </summary>
        public IList<BleAdvertisementRecord> AdvertisementRecords => PluginMapper.Map<IList<BleAdvertisementRecord>>(_device.AdvertisementRecords);

        #endregion

        #region Methods

        public async Task<IBleService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return PluginMapper.Map<IBleService>(await _device.GetServiceAsync(id, cancellationToken).InvokePluginTaskAsync());
        }

        public async Task<IList<IBleService>> GetServicesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var services = await _device.GetServicesAsync(cancellationToken).InvokePluginTaskAsync();

            return PluginMapper.Map<IList<IBleService>>(services);
        }

        public async Task<int> RequestMtuAsync(int requestValue)
        {
            // Awaited directly, without InvokePluginTaskAsync, so any plugin exception reaches the
            // caller as thrown.
            return await _device.RequestMtuAsync(requestValue);
        }

        #endregion
    }
}
