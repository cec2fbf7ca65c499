namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models.Characteristics
{
    /// <summary>
    /// Processed LVDAU frame ids.
    /// </summary>
    internal enum Lvdau : byte
    {
        OnDemand = 0x0C
    }
}
