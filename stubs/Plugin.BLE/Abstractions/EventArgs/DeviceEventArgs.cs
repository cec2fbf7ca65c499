// Stand-in for Plugin.BLE: the device an adapter event is about.
namespace Plugin.BLE.Abstractions.EventArgs
{
    public class DeviceEventArgs : System.EventArgs
    {
        public Contracts.IDevice Device { get; set; }
    }
}
