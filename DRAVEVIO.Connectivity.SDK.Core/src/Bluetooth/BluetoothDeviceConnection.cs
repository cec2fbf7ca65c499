/*
 * Wraps a connected Bluetooth LE device. It counts as active only while the device object exists,
 * its state is Connected, and the adapter still lists a device with the same Id.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth
{
    internal class BluetoothDeviceConnection : DeviceConnectionBase<IBleDevice>
    {
        private readonly IBleAdapter _adapter;

        public BluetoothDeviceConnection(Device device, IBleDevice bleDevice) : base(device, bleDevice)
        {
            var bleManager = ConnectivityCoreSdk.PlatformServices.ResolveBluetoothLE();
            // The adapter is captured once here, and IsActive queries its ConnectedDevices list on
            // every access.
            this._adapter = bleManager.Adapter;
        }

        public override bool IsActive => this.Connection != null
                                                 && this.Connection.State == Bluetooth.Contracts.Args.BleDeviceState.Connected
                                                 && this._adapter.ConnectedDevices.Any(p => p.Id == this.Connection.Id);
    }
}
