namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models
{
    /// <summary>
    /// An enumeration of pump types.
    /// </summary>
    public enum PumpType
    {
        /// <summary>
        /// Represents channel pump type.
        /// </summary>
        ChannelPump = 1,

        /// <summary>
        /// Represents vortex pump type.
        /// </summary>
        VortexPump = 2
    }
}
