// Stand-in for the Xam.Plugin.Connectivity package: whether this machine is connected, and when that
// changes, read from System.Net.NetworkInformation.
using System;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public class ConnectivityTypeChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public interface IConnectivity
    {
        bool IsConnected { get; }
        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
        event EventHandler<ConnectivityTypeChangedEventArgs> ConnectivityTypeChanged;
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new Connectivity();

        private class Connectivity : IConnectivity
        {
            public Connectivity()
            {
                // A network becoming available or not changes the connection; a changed address
                // changes the kind of connection.
                NetworkChange.NetworkAvailabilityChanged += (sender, e) =>
                    ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = e.IsAvailable });
                NetworkChange.NetworkAddressChanged += (sender, e) =>
                    ConnectivityTypeChanged?.Invoke(this, new ConnectivityTypeChangedEventArgs { IsConnected = IsConnected });
            }

            public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

            public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
            public event EventHandler<ConnectivityTypeChangedEventArgs> ConnectivityTypeChanged;
        }
    }
}
