namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// LVDAU channel in the low three bits of a start command.
    /// </summary>
    internal enum ChannelType : byte
    {
        Raw = 0x01,
        Processed = 0x02
    }
}
