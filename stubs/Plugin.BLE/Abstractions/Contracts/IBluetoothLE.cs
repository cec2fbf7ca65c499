// Stand-in for Plugin.BLE: the Bluetooth LE stack.
namespace Plugin.BLE.Abstractions.Contracts
{
    public interface IBluetoothLE
    {
        bool IsAvailable { get; }

        bool IsOn { get; }

        IAdapter Adapter { get; }
    }
}
