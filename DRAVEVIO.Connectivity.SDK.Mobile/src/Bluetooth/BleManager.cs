/*
 * Reports Bluetooth availability and power state from the shared Plugin.BLE instance and hands out
 * the IBleAdapter from the SDK's Autofac container.
 */
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using Autofac;

namespace DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth
{
    internal class BleManager : IBleManager
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="BleManager"/> class.
        /// </summary>
        public BleManager()
        {
        }

        #endregion

        #region Properties

        public bool IsAvailable => Plugin.BLE.CrossBluetoothLE.Current.IsAvailable;

        public bool IsOn => Plugin.BLE.CrossBluetoothLE.Current.IsOn;

        /// <summary>
        /// Resolved from the container on every access; MobileSdkSetup registers it with
        /// RegisterSingleton.
        /// </summary>
        public IBleAdapter Adapter => ConnectivityCoreSdk.Container.Resolve<IBleAdapter>();

        #endregion
    }
}
