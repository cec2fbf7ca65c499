/*
 * Reads, writes and subscribes to the Bluetooth LE characteristics of one connected device, each
 * located by a BluetoothAddress. Every operation goes through GetCharacteristicWithCache, which
 * finds the service through GetServiceWithCache and then the characteristic. Both are cached by
 * Guid, so the device is queried only on first use. Notification handlers are stored per
 * characteristic id, so a later start or stop can detach the exact delegate that was attached.
 * GetBluetoothAddressesAsync walks the device's whole service tree once and keeps the result.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth
{
    /// <summary>
    /// Bluetooth services are structured as Service and Characteristic, both identified by their own guid.
    /// Always use ReadFromCharacteristicAsync and WriteToCharacteristicAsync to read/write values. A BluetoothAddress
    /// holding the ServiceId and CharacteristicId should be supplied to these methods to locate the characteristic.
    /// </summary>
    internal class BluetoothTransporter : ITransporter
    {
        private readonly IBleAdapter _adapter;
        private readonly Dictionary<Guid, IBleService> _services;
        /// <summary>
        /// Keyed only by characteristic id, so a cached characteristic is returned for any address
        /// carrying that id, whatever its ServiceId.
        /// </summary>
        private readonly Dictionary<Guid, IBleCharacteristic> _characteristics;
        /// <summary>
        /// Holds the delegate attached to each characteristic. Removal needs this same instance,
        /// because a newly created lambda would not match.
        /// </summary>
        private readonly Dictionary<Guid, EventHandler<BleCharacteristicUpdatedEventArgs>> _valueUpdatedEvents;
        private readonly List<BluetoothAddress> _bluetoothAddresses;
        private readonly BluetoothDeviceConnection _deviceConnection;

        public BluetoothTransporter(BluetoothDeviceConnection deviceConnection)
        {
            this._deviceConnection = deviceConnection;
            var bleManager = ConnectivityCoreSdk.PlatformServices.ResolveBluetoothLE();
            this._adapter = bleManager.Adapter;
            this._services = new Dictionary<Guid, IBleService>();
            this._characteristics = new Dictionary<Guid, IBleCharacteristic>();
            this._valueUpdatedEvents = new Dictionary<Guid, EventHandler<BleCharacteristicUpdatedEventArgs>>();
            this._bluetoothAddresses = new List<BluetoothAddress>();
        }

        public async Task<bool> ReadFromCharacteristicAsync(BluetoothAddress address, OnDataReceivedHandler onDataReceived)
        {
            // When the characteristic cannot be found, this throws DeviceConnectionException
            // instead of returning null, so callers must expect that exception.
            IBleCharacteristic characteristic = await this.GetCharacteristicWithCache(address);
            if (characteristic.CanRead)
            {
                var data = await characteristic.ReadSafeAsync();
                LogUtils.Log("Data", data);

                // The callback is awaited before true is returned, so a read completes only after
                // the consumer has processed the data.
                await onDataReceived?.Invoke(data);
                return true;
            }

            LogUtils.Log("Permission denied", LogLevel.Error);
            return false;
        }

        public async Task<bool> WriteToCharacteristicAsync(BluetoothAddress address, byte[] data)
        {
            IBleCharacteristic characteristic = await this.GetCharacteristicWithCache(address);

            if (characteristic.CanWrite)
            {
                LogUtils.Log("Data", data);
                // The result comes from the platform write, while the false below means the
                // characteristic does not allow writing.
                return await characteristic.WriteSafeAsync(data);
            }

            LogUtils.Log("Permission denied", LogLevel.Error);
            return false;
        }

        public async Task StartListenCharacteristicAsync(BluetoothAddress address, OnDataReceivedHandler onDataReceived)
        {
            var characteristic = await this.GetCharacteristicWithCache(address);
            // Detaching any earlier handler first keeps at most one subscription per
            // characteristic id; starting twice replaces the first callback.
            this.RemoveCharacteristicValueUpdatedEvent(characteristic, address.CharacteristicId);

            _valueUpdatedEvents[address.CharacteristicId] = async (s, e) =>
            {
                LogUtils.Log("Data", e?.Characteristic?.Value);
                await onDataReceived?.Invoke(e?.Characteristic?.Value);
            };

            // The event handler should be registered before StartUpdates is called
            characteristic.AddValueUpdatedSafe(_valueUpdatedEvents[address.CharacteristicId]);
            await characteristic.StartUpdatesSafeAsync();
        }

        public async Task StopListenCharacteristicAsync(BluetoothAddress address)
        {
            // Does nothing for a characteristic with no stored handler, including on a second
            // stop.
            if (_valueUpdatedEvents.ContainsKey(address.CharacteristicId))
            {
                var characteristic = await this.GetCharacteristicWithCache(address);
                this.RemoveCharacteristicValueUpdatedEvent(characteristic, address.CharacteristicId);
                await characteristic.StopUpdatesSafeAsync();
                LogUtils.Log(string.Empty);
            }
        }

        public async Task<IEnumerable<BluetoothAddress>> GetBluetoothAddressesAsync()
        {
            // Enumeration runs whenever the list is empty. If the device exposes no
            // characteristics, the list stays empty and the device is queried again on the next
            // call.
            if (!this._bluetoothAddresses.Any())
            {
                var services = await this._deviceConnection.Connection.GetServicesSafeAsync();
                foreach (IBleService service in services)
                {
                    var characteristics = await service.GetCharacteristicsSafeAsync();
                    // Each address takes its service id from the characteristic's own service,
                    // matching what GetCharacteristicWithCache looks up later.
                    this._bluetoothAddresses.AddRange(characteristics
                        .Select(c => new BluetoothAddress(c.Service.Id, c.Id)));
                }
            }

            // The internal list itself is returned, so every call hands back the same instance.
            return this._bluetoothAddresses;
        }

        private void RemoveCharacteristicValueUpdatedEvent(IBleCharacteristic characteristic, Guid characteristicId)
        {
            if (_valueUpdatedEvents.ContainsKey(characteristicId))
            {
                characteristic.RemoveValueUpdatedSafe(_valueUpdatedEvents[characteristicId]);
                _valueUpdatedEvents.Remove(characteristicId);
            }
        }

        private async Task<IBleCharacteristic> GetCharacteristicWithCache(BluetoothAddress address)
        {
            var service = await this.GetServiceWithCache(address.ServiceId);
            // If the service cannot be found, the lookup is skipped, but a characteristic already
            // cached for this id is still returned.
            if (service != null && !this._characteristics.ContainsKey(address.CharacteristicId))
            {
                var characteristic = await service.GetCharacteristicSafeAsync(address.CharacteristicId);

                if (characteristic != null)
                {
                    _characteristics[address.CharacteristicId] = characteristic;
                }
            }

            // A missing service or characteristic is reported as a lost connection, carrying the
            // device's id and name.
            if (!this._characteristics.ContainsKey(address.CharacteristicId))
            {
                var device = _deviceConnection.Device;  // Use strong reference
                throw new DeviceConnectionException(device.Id, device.Name, "Connection lost");
            }

            return this._characteristics.ContainsKey(address.CharacteristicId) ? this._characteristics[address.CharacteristicId] : null;
        }

        private async Task<IBleService> GetServiceWithCache(Guid serviceId)
        {
            if (!this._services.ContainsKey(serviceId))
            {
                // A null service is not cached, so the next call asks the device again.
                var service = await this._deviceConnection.Connection.GetServiceSafeAsync(serviceId);
                if (service != null)
                {
                    this._services[serviceId] = service;
                }
            }

            return this._services.ContainsKey(serviceId) ? this._services[serviceId] : null;
        }

        public BluetoothDeviceConnection DeviceConnection => this._deviceConnection;
    }
}
