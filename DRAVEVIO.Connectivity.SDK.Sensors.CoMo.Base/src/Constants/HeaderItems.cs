namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    /// <summary>
    /// Type field of a request (bits 4-7 of header byte 0) for the items addressed by the item byte
    /// (header byte 1); like OperationTypes, a value has meaning only with the address it is sent to.
    /// </summary>
    internal enum HeaderReservedByte : byte
    {
        Configuration = 0x00,
        DeviceConfig = 0x00,
        OperationalMode = 0x02
    }

    /// <summary>
    /// Item byte of a Configuration request to the operational config characteristic.
    /// </summary>
    internal enum ConfigItem : byte
    {
        Sensor = 0x00,
        Firmware = 0x03
    }

    /// <summary>
    /// Item byte of a DeviceConfig request to the device config characteristic.
    /// </summary>
    internal enum DeviceConfigItem : byte
    {
        SerialNumber = 0x00,
        MacAddress = 0x01,
        RealTimeClock = 0x05
    }
}
