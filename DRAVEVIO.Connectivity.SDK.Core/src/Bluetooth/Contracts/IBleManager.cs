namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts
{
    /// <summary>
    /// Bluetooth service contract.
    /// </summary>
    internal interface IBleManager
    {
        /// <summary>
        /// Gets a value indicating whether this instance is available.
        /// </summary>
        /// <value><c>true</c> if this instance is available; otherwise, <c>false</c>.</value>
        bool IsAvailable { get; }
        /// <summary>
        /// Gets a value indicating whether this instance is on.
        /// </summary>
        /// <value><c>true</c> if this instance is on; otherwise, <c>false</c>.</value>
        bool IsOn { get; }
        /// <summary>
        /// Gets the adapter.
        /// </summary>
        /// <value>The adapter.</value>
        IBleAdapter Adapter { get; }
    }
}
