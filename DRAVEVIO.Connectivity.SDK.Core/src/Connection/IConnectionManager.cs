using DRAVEVIO.Connectivity.SDK.Core.Model;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
	/// <summary>
	/// Manages connections to nearby devices.
	/// </summary>
	public interface IConnectionManager
	{
		/// <summary>
		/// Creates and manages connections to devices.
		/// </summary>
		/// <param name="device">Device, for which connection must be created.</param>
		/// <param name="pairWithDevice">For Bluetooth Low Energy, indicates if pairing with device is required.</param>
		/// <returns>Returns device connection.</returns>
		Task<IDeviceConnection> GetConnectionAsync(Device device, bool? pairWithDevice = null);

		/// <summary>
		/// Closes the connection.
		/// </summary>
		/// <param name="device">The device for which the connection will be closed.</param>
		Task<bool> CloseConnectionAsync(Device device);

        /// <summary>
        /// Closes all open connections
        /// </summary>
        Task CloseAllConnectionsAsync();

		/// <summary>
		///	Adds a listener to existing connection. Adding the listener will possible to notify he about asynchronous connection events. 
		/// <para/>Throws exception if connection doesn't exist.  
		/// </summary>
        /// <param name="device">Device, which connection listener will be added to.</param>
        /// <param name="listener">Listener to be added.</param>
        void AddConnectionListener(Device device, IConnectionListener listener);

		/// <summary>
		/// Removes the specific connection listener.
		/// </summary>
		/// <param name="device">Device, from which listener will be removed.</param>
		/// <param name="listener">Listener to be removed.</param>
        void RemoveConnectionListener(Device device, IConnectionListener listener = null);

        /// <summary>
        /// Max connection timeout.
        /// </summary>
        TimeSpan ConnectionTimeout { get; set; }
	}
}
