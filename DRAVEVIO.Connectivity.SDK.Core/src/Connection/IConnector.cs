using DRAVEVIO.Connectivity.SDK.Core.Model;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
	/// <summary>
	/// Base abstraction for Device Connector implementations.
	/// </summary>
	internal interface IConnector
	{
		/// <summary>
		/// Opens connections to device.
		/// </summary>
		/// <param name="device">Device, to which connection must be open.</param>
		/// <param name="pairWithDevice">Indicates if device pairing is required before connection.</param>
		Task<IDeviceConnection> OpenConnectionAsync(Device device, bool pairWithDevice);

        /// <summary>
        /// Closes the connection.
        /// </summary>
        Task<bool> CloseConnectionAsync(Device device);

		/// <summary>
		/// Sets the connector listener. This listener will be hold by Connector and will be notified by it.
		/// <para />Note: This listener also will be passed to underlying DeviceConnection
		/// </summary>
		/// <param name="listener">The listener.</param>
		void SetConnectorListener(IConnectionListener listener);

        /// <summary>
        /// Max connection timeout
        /// </summary>
        System.TimeSpan ConnectionTimeout { get; set; }
	}
}
