namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Device operating mode
    /// </summary>
    public enum CoMoOperatingMode
    {
        /// <summary>
        /// Ordinal values follow declaration order; reordering members changes the value passed to
        /// the device.
        /// </summary>
        Normal,
        Flight,
        Armed,
    }
}
