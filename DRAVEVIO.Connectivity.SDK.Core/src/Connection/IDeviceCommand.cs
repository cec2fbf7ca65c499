using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
    /// <summary>
    /// Device command contract
    /// </summary>
    public interface IDeviceCommand
    {
        /// <summary>
        /// Indicates if this command requires an opened connection
        /// </summary>
        bool IsConnectionRequired { get; }
    }

    /// <summary>
    /// Device command aimed at one device type, with its listener, input and output types.
    /// </summary>
    public interface IDeviceCommand<TDeviceType, TListener, TInput, TOutput> : IDeviceCommand
        where TDeviceType : DeviceType
        where TListener : IDeviceCommandListener
    {
    }
}
