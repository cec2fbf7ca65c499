namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Supported sensor profiles
    /// </summary>
    public enum CoMoSensorProfile
    {
        /// <summary>
        /// Ordinal values follow declaration order, so add new profiles at the end.
        /// </summary>
        Motor,
        Pump
    }
}
