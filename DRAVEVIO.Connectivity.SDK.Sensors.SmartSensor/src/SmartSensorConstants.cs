namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor
{
    /// <summary>
    /// Values the Smart Sensor decoders share.
    /// </summary>
    internal static class SmartSensorConstants
    {
        /// <summary>
        /// Length in bytes of the CRC that ends a response record.
        /// </summary>
        internal const int ResponseCrcLength = 2;

        /// <summary>
        /// Turns a speed per second into a speed per minute.
        /// </summary>
        internal const float SecondsToMinutesCoefficient = 60f;
    }
}
