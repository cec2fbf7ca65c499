// Stand-in for Plugin.BLE: connection options; the simulated stack needs none.
namespace Plugin.BLE.Abstractions
{
    public struct ConnectParameters
    {
    }
}
