/*
 * Sets up the mobile SDK: its constructor builds PluginMapper before any Bluetooth wrapper can map
 * values, and RegisterDependencies binds IBleAdapter and IBleDevice to the Plugin.BLE-backed
 * classes.
 */
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth;
using Autofac;

namespace DRAVEVIO.Connectivity.SDK.Mobile
{
    abstract class MobileSdkSetup : SdkSetup
    {
        public MobileSdkSetup()
        {
            PluginMapper.Initialize();
        }

        protected override void RegisterDependencies(ContainerBuilder cb)
        {
            RegisterSingleton<IBleAdapter, BleAdapter>();
            Register<IBleDevice, BleDevice>();
        }
    }
}
