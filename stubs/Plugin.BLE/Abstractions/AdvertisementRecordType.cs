// Stand-in for Plugin.BLE: the advertising data types (the type byte of the Bluetooth specification)
// the simulated sensors advertise.
namespace Plugin.BLE.Abstractions
{
    public enum AdvertisementRecordType
    {
        UuidsComplete128Bit = 0x07
    }
}
