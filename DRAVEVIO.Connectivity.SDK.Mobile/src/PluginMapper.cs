/*
 * Holds one AutoMapper instance converting between Plugin.BLE types and the SDK's Bluetooth
 * contracts. Plugin devices, services and characteristics are wrapped by constructing the matching
 * Ble class, a BleDevice is unwrapped back to its plugin device, and event args and advertisement
 * records are copied by matching members. Initialize must run before Map; MobileSdkSetup's
 * constructor does this.
 */
using AutoMapper;
using System;

namespace DRAVEVIO.Connectivity.SDK.Mobile
{
    static class PluginMapper
    {
        #region Members

        /// <summary>
        /// Null until Initialize runs, so an earlier Map call throws a NullReferenceException; each
        /// Initialize call replaces it with a newly built mapper.
        /// </summary>
        private static IMapper _autoMapper;

        #endregion

        #region Constructors

        internal static void Initialize()
        {
            _autoMapper = new MapperConfiguration(cfg =>
            {
                CreateMaps(cfg);
            }).CreateMapper();
        }

        #endregion

        #region Public Methods

        internal static T Map<T>(object obj)
        {
            // The destination type picks the map; for example, Map<IBleDevice> over a plugin
            // IDevice constructs a new BleDevice around it.
            return _autoMapper.Map<T>(obj);
        }

        #endregion

        #region Private Methods

        private static void CreateMaps(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<Bluetooth.BleDevice, Plugin.BLE.Abstractions.Contracts.IDevice>().ConvertUsing(p => p.PluginDevice);
            cfg.CreateMap<Plugin.BLE.Abstractions.Contracts.IDevice, Core.Bluetooth.Contracts.IBleDevice>().ConstructUsing(p => new Bluetooth.BleDevice(p));
            cfg.CreateMap<Plugin.BLE.Abstractions.Contracts.IService, Core.Bluetooth.Contracts.IBleService>().ConstructUsing(p => new Bluetooth.BleService(p));
            cfg.CreateMap<Plugin.BLE.Abstractions.Contracts.ICharacteristic, Core.Bluetooth.Contracts.IBleCharacteristic>().ConstructUsing(p => new Bluetooth.BleCharacteristic(p));
            cfg.CreateMap<Plugin.BLE.Abstractions.EventArgs.DeviceEventArgs, Core.Bluetooth.Contracts.Args.BleDeviceEventArgs>();
            cfg.CreateMap<Plugin.BLE.Abstractions.EventArgs.CharacteristicUpdatedEventArgs, Core.Bluetooth.Contracts.Args.BleCharacteristicUpdatedEventArgs>();
            cfg.CreateMap<Plugin.BLE.Abstractions.AdvertisementRecord, Core.Bluetooth.Contracts.Args.BleAdvertisementRecord>();
            cfg.CreateMap<Plugin.BLE.Abstractions.AdvertisementRecordType, Core.Bluetooth.Contracts.Args.BleAdvertisementRecordType>();
        }

        #endregion
    }
}
