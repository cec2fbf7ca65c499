// Stand-in for Plugin.BLE: how eagerly the adapter scans.
namespace Plugin.BLE.Abstractions.Contracts
{
    public enum ScanMode
    {
        Passive = 0,
        LowPower = 1,
        Balanced = 2,
        LowLatency = 3
    }
}
