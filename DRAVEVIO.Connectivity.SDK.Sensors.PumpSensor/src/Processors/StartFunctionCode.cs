namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors
{
    /// <summary>
    /// Processed LVDAU frame ids that start a write to the sensor.
    /// </summary>
    internal static class StartFunctionCode
    {
        internal const byte Write = 0x05;
    }
}
