using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Devices
{
    /// <summary>
    /// Internal Device Manager
    /// </summary>
    internal interface IInternalDeviceManager : IDeviceManager
    {
        /// <summary>
        /// Puts or updates device data in the device manager.
        /// </summary>
        void PutDeviceData(Device device);

        /// <summary>
        /// Registers a listener for range enter, update and exit notifications.
        /// </summary>
        void AddDeviceRangeListener(IDeviceRangeListener listener);

        /// <summary>
        /// Removes a listener added by AddDeviceRangeListener.
        /// </summary>
        void RemoveDeviceRangeListener(IDeviceRangeListener listener);
    }
}
