namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args
{
    /// <summary>
    /// Device state.
    /// </summary>
    internal enum BleDeviceState
    {
        /// <summary>
        /// The device is disconnected.
        /// </summary>
        Disconnected = 0,
        /// <summary>
        /// The device is currently connecting.
        /// </summary>
        Connecting = 1,
        /// <summary>
        /// The device is connected.
        /// </summary>
        Connected = 2,
        /// <summary>
        /// The device has a connection issue.
        /// </summary>
        Limited = 3
    }
}
