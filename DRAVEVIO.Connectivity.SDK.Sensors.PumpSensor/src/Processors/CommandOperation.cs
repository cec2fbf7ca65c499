namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors
{
    /// <summary>
    /// Frame type of a host request for processed LVDAU data.
    /// </summary>
    internal enum CommandOperation : byte
    {
        Read = 0x02
    }
}
