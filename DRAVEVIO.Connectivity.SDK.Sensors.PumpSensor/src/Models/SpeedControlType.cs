namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models
{
    /// <summary>
    /// An enumeration of speed control types.
    /// </summary>
    public enum SpeedControlType
    {
        /// <summary>
        /// Represents variable speed control type.
        /// </summary>
        Variable = 0,

        /// <summary>
        /// Represents fixed speed control type.
        /// </summary>
        Fixed = 1
    }
}
