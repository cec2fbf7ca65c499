namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors
{
    /// <summary>
    /// Subcommands the sensor answers a start command with.
    /// </summary>
    internal enum SensorCommand : byte
    {
        StartLVDAUWrite = 0x02,
        StartSelfTest = 0x04
    }
}
