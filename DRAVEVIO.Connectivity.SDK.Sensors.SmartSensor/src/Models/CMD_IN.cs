namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// Frame type of a host request for processed LVDAU data.
    /// </summary>
    internal enum CMD_IN : byte
    {
        REQUEST = 0x02
    }
}
