/*
 * Wraps one Plugin.BLE service behind the SDK's IBleService, forwarding its Id and Name and
 * returning its characteristics as BleCharacteristic wrappers built by PluginMapper.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Mobile.Utils;

namespace DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth
{
    internal class BleService : IBleService
    {
        #region Memebers

        private readonly Plugin.BLE.Abstractions.Contracts.IService _service;

        #endregion
        #region Constructors

        public BleService(Plugin.BLE.Abstractions.Contracts.IService service)
        {
            _service = service;
        }

        #endregion

        #region Properties

        public Guid Id => _service.Id;

        public string Name => _service.Name;

        #endregion

        #region Public Methods

        public async Task<IBleCharacteristic> GetCharacteristicAsync(Guid id)
        {
            // Each call creates a new BleCharacteristic wrapper, so ValueUpdated handlers added
            // through one returned object must be removed through that same object.
            return PluginMapper.Map<IBleCharacteristic>(await _service.GetCharacteristicAsync(id).InvokePluginTaskAsync());
        }

        public async Task<IEnumerable<IBleCharacteristic>> GetCharacteristicsAsync()
        {
            // The plugin's characteristic collection is mapped into fresh wrappers, one per
            // characteristic.
            return PluginMapper.Map<IEnumerable<IBleCharacteristic>>(await _service.GetCharacteristicsAsync().InvokePluginTaskAsync());
        }

        #endregion
    }
}
