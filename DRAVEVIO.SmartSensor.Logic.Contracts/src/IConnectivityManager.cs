namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    /// <summary>
    /// Tells whether the phone can reach the network now.
    /// </summary>
    public interface IConnectivityManager
    {
        bool IsNetworkAvailable();

        /// <summary>
        /// The callback runs when the network comes back; null removes it.
        /// </summary>
        void SetNetworkAvailableListener(NetworkAvailableEventHandler callback);
    }
}
