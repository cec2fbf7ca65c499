// Stand-in for Plugin.BLE: the connection state of a peripheral.
namespace Plugin.BLE.Abstractions
{
    public enum DeviceState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Limited = 3
    }
}
