namespace DRAVEVIO.SmartSensor.Logic.Network.Contracts
{
    /// <summary>
    /// The UI side that ErrorUtils.DispatchConnectivityError tells of connectivity errors.
    /// </summary>
    public interface IConnectivityCallback
    {
        void OnNetworkUnavailable();

        void OnAppUpdateRequired();

        void OnServiceUnavailable();

        void OnSessionInvalid();
    }
}
