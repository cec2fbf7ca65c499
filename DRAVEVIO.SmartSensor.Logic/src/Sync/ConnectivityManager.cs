/*
 * Watches the device connection through the cross-platform connectivity plugin and calls one
 * registered listener when the device goes from offline to online. Both plugin events lead to the
 * same check, which compares the current state with the last state seen. Staying online, or going
 * offline, calls nothing.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

[assembly: Xamarin.Forms.Dependency(typeof(DRAVEVIO.SmartSensor.Logic.Sync.ConnectivityManager))]

namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    public class ConnectivityManager : IConnectivityManager
    {
        private readonly IConnectivity _connectivity;

        private NetworkAvailableEventHandler _callback;

        private bool _isPreviouslyConnected;

        public ConnectivityManager()
        {
            _connectivity = CrossConnectivity.Current;
            // Seeding from the current state means a device that starts online will not fire the
            // listener until it has gone offline and come back.
            _isPreviouslyConnected = IsNetworkAvailable();

            _connectivity.ConnectivityChanged += OnConnectivityChanged;
            _connectivity.ConnectivityTypeChanged += OnConnectivityTypeChanged;
        }

        public bool IsNetworkAvailable()
        {
            return CrossConnectivity.Current.IsConnected;
        }

        /// <summary>
        /// Only one listener is kept: a later call replaces the earlier one, and passing null stops
        /// notifications.
        /// </summary>
        public void SetNetworkAvailableListener(NetworkAvailableEventHandler callback)
        {
            _callback = callback;
        }

        private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            HandleChange();
        }

        private void OnConnectivityTypeChanged(object sender, ConnectivityTypeChangedEventArgs e)
        {
            HandleChange();
        }

        private void HandleChange()
        {
            bool isConnected = IsNetworkAvailable();
            if (isConnected && !_isPreviouslyConnected)
            {
                //if previously not connected, call callback
                _callback?.Invoke();
            }

            // Updated on every event, so when both events fire for one reconnect, the second sees
            // the state already online and the listener runs once.
            _isPreviouslyConnected = isConnected;
        }
    }
}
