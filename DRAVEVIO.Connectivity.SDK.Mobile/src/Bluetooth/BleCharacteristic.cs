/*
 * Wraps one Plugin.BLE characteristic behind the SDK's IBleCharacteristic. Properties read through
 * to the plugin object, and every async operation is awaited through InvokePluginTaskAsync, so a
 * plugin failure whose message mentions a disconnect surfaces as DeviceConnectionException.
 * ValueUpdated is translated the same way BleAdapter translates advertisements, keeping a
 * handler-to-wrapper map so unsubscribing finds the delegate that was attached.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Mobile.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Args = DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;

namespace DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth
{
    internal class BleCharacteristic : IBleCharacteristic
    {
        #region Members

        /// <summary>
        /// One map per BleCharacteristic instance, so handlers added on one wrapper cannot be
        /// removed through another wrapper of the same plugin characteristic.
        /// </summary>
        private readonly Dictionary<object, EventHandler<Plugin.BLE.Abstractions.EventArgs.CharacteristicUpdatedEventArgs>> _valueUpdtedDict;
        private readonly Plugin.BLE.Abstractions.Contracts.ICharacteristic _characteristic;

        #endregion

        #region Constructors

        public BleCharacteristic(Plugin.BLE.Abstractions.Contracts.ICharacteristic characteristic)
        {
            _characteristic = characteristic;

            _valueUpdtedDict = new Dictionary<object, EventHandler<Plugin.BLE.Abstractions.EventArgs.CharacteristicUpdatedEventArgs>>();
        }

        #endregion

        #region Properties

        public Guid Id => _characteristic.Id;

        /// <summary>
        /// Mapped on each read, producing a new BleService wrapper every time.
        /// </summary>
        public IBleService Service => PluginMapper.Map<IBleService>(_characteristic.Service);

        public bool CanWrite => _characteristic.CanWrite;

        public bool CanRead => _characteristic.CanRead;

        public byte[] Value => _characteristic.Value;

        #endregion

        #region Events

        public event EventHandler<Args.BleCharacteristicUpdatedEventArgs> ValueUpdated
        {
            add
            {
                if (!_valueUpdtedDict.ContainsKey(value))
                {
                    _valueUpdtedDict.Add(
                        value,
                        (s, e) =>
                        {
                            // Converts the plugin's CharacteristicUpdatedEventArgs into the SDK
                            // args type before invoking the caller's handler.
                            value?.Invoke(s, PluginMapper.Map<Args.BleCharacteristicUpdatedEventArgs>(e));
                        });
                }
                _characteristic.ValueUpdated += _valueUpdtedDict[value];
            }
            remove
            {
                if (_valueUpdtedDict.ContainsKey(value))
                {
                    _characteristic.ValueUpdated -= _valueUpdtedDict[value];
                    _valueUpdtedDict.Remove(value);
                }
            }
        }

        #endregion

        #region Public Methods

        public async Task<byte[]> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return await _characteristic.ReadAsync(cancellationToken).InvokePluginTaskAsync();
        }

        /// <summary>
        /// Pairs with StopUpdatesAsync; both go through the same disconnect-error translation as
        /// reads and writes.
        /// </summary>
        public async Task StartUpdatesAsync()
        {
            await _characteristic.StartUpdatesAsync().InvokePluginTaskAsync();
        }

        public async Task StopUpdatesAsync()
        {
            await _characteristic.StopUpdatesAsync().InvokePluginTaskAsync();
        }

        /// <summary>
        /// The bool comes straight from the plugin write and is returned unchanged.
        /// </summary>
        public async Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default(CancellationToken))
        {
            return await _characteristic.WriteAsync(data, cancellationToken).InvokePluginTaskAsync();
        }

        #endregion
    }
}
