// Stand-in for Plugin.BLE: one record of a peripheral's advertisement.
namespace Plugin.BLE.Abstractions
{
    public class AdvertisementRecord
    {
        public AdvertisementRecord(AdvertisementRecordType type, byte[] data)
        {
            Type = type;
            Data = data;
        }

        public AdvertisementRecordType Type { get; }

        public byte[] Data { get; }
    }
}
