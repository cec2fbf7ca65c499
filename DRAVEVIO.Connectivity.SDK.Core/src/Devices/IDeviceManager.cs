using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Devices
{
    /// <summary>
    /// Read-only view of devices. IInternalDeviceManager adds the members that change the data and
    /// the listeners. GetDevice returns null when no device has that name.
    /// </summary>
    public interface IDeviceManager
    {
        /// <summary>
        /// Gets nearby devices that can be connected.
        /// </summary>
        IEnumerable<Device> NearbyDevices { get; }

        /// <summary>
        /// Gets known devices whcih can be connected.
        /// </summary>
        IEnumerable<Device> KnownDevices { get; }

        /// <summary>
        /// Gets device by name.
        /// </summary>
        /// <param name="name">Device name</param>
        /// <returns>Returns Device or null.</returns>
        Device GetDevice(string name);
    }
}
