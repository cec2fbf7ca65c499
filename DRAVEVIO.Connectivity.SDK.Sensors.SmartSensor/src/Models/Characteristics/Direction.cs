namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models.Characteristics
{
    /// <summary>
    /// Frame type of a host request for processed LVDAU data.
    /// </summary>
    internal enum Direction : byte
    {
        Request = 0x02
    }
}
