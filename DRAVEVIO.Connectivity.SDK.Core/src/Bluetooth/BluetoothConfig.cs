/*
 * Configures Bluetooth LE communication and is registered under the id "BluetoothLE", so the
 * attribute scan in ConfigResolver can map that id to this type. It works as a factory that builds
 * a new connector, scanner or transporter on every call.
 */
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;

namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth
{
    [RegisterCommunicationConfig("BluetoothLE", typeof(BluetoothConfig))]
    internal class BluetoothConfig : CommunicationConfig
    {
        public override CommunicationType Type { get; } = CommunicationType.BluetoothLE;

        public override IConnector ResolveConnector()
        {
            return new BluetoothConnector();
        }

        public override IScanner ResolveScanner()
        {
            return new BluetoothScanner();
        }

        public override ITransporter ResolveTransporter(IDeviceConnection connection)
        {
            // Expects the connection made by BluetoothConnector; a connection of any other type
            // reaches the transporter as null.
            return new BluetoothTransporter(connection as BluetoothDeviceConnection);
        }
    }
}
