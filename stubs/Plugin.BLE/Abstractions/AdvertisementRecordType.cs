// Stand-in for Plugin.BLE: the advertising data types (the type byte of the Bluetooth specification)
// the simulated sensors advertise.
namespace Plugin.BLE.Abstractions
{
    public enum AdvertisementRecordType
    {
        CompleteListOf16BitServiceClassUuids = 0x03,
        UuidsComplete128Bit = 0x07,
        ServiceData = 0x16,
        ManufacturerSpecificData = 0xFF
    }
}
