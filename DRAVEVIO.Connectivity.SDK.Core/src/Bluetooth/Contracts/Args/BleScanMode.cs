namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args
{
    /// <summary>
    /// Native scan mode enumerations.
    /// </summary>
    internal enum BleScanMode
    {
        /// <summary>
        /// Scan mode using the least power (default).
        /// </summary>
        Passive = 0,
        /// <summary>
        /// Scan mode using some power.
        /// </summary>
        LowPower = 1,
        /// <summary>
        /// Scan mode giving balanced scan results/power usage.
        /// </summary>
        Balanced = 2,
        /// <summary>
        /// Scan mode giving the fastest scan results/power usage.
        /// </summary>
        LowLatency = 3
    }
}
