namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    /// <summary>
    /// Tells whether the phone can reach the network now.
    /// </summary>
    public interface IConnectivityManager
    {
        bool IsNetworkAvailable();
    }
}
