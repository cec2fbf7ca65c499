using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Devices
{
	/// <summary>
	/// Access to device models notifications within device range.
	/// </summary>
	public interface IDeviceRangeListener : IListener
	{
		/// <summary>
		/// Notifies listener when the device model entered the range.
		/// </summary>
		/// <param name="device">Device that entered the range.</param>
		void OnDeviceEntersRange(Device device);

        /// <summary>
        /// Notifies listener when the device model is updated. This notification is only fired in BLE device state connected.
        /// </summary>
        /// <param name="device">Device that entered the range.</param>
        void OnDeviceUpdate(Device device);

		/// <summary>
		/// Notifies listener when the device model exits the range.
		/// </summary>
		/// <param name="device">Device that exits the range.</param>
		void OnDeviceExitsRange(Device device);
	}
}
