/*
 * Holds one advertisement record as its type and raw byte payload.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args
{
    internal class BleAdvertisementRecord
    {
        public BleAdvertisementRecordType Type { get; set; }
        public byte[] Data { get; set; }
    }
}
