using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
    /// <summary>
    /// Each device connection (described by <see cref="DeviceConnection"/>) notifies its listeners by events.
    /// These listeners are interested in device connection state (device is connected/disconnected)
    /// </summary>
    public interface IConnectionListener : IListener
	{
		/// <summary>
		/// Notifies listener that device connection was successfully completed.
		/// </summary>
		/// <param name="device">Device, that was connected.</param>
		void OnDeviceConnected(Device device, IDeviceConnection connection);

		/// <summary>
		/// Notifies listener that device connection was unpredicted disconnected.
		/// </summary>
		/// <param name="device">Device, that was disconnected.</param>
		void OnDeviceDisconnected(Device device);

		/// <summary>
		/// Notifies listener about connection issues.
		/// </summary>
		/// <param name="device">Device, which connection was failed.</param>
		void OnDeviceConnectionFailed(Device device);
    }
}
