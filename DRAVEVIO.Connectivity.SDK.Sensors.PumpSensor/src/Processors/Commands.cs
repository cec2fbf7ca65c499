namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors
{
    /// <summary>
    /// Processed LVDAU frame ids of the pump sensor's own reads.
    /// </summary>
    internal enum Commands : byte
    {
        TrendBlock = 0x02,
        Nameplate = 0x04,
        TrendOnDemand = 0x0C
    }
}
