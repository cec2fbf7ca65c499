namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args
{
    /// <summary>
    /// Type of an advertisement record: the advertising data type byte of the Bluetooth specification.
    /// </summary>
    internal enum BleAdvertisementRecordType
    {
        CompleteListOf16BitServiceClassUuids = 0x03,
        CompleteListOf128BitServiceClassUuids = 0x07,
        UuidsComplete128Bit = 0x07,
        ServiceData = 0x16,
        ManufacturerSpecificData = 0xFF
    }
}
