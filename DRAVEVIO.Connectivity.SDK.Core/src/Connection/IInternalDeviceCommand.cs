/*
 * Internal form of a device command that can also build the processor that executes it over a
 * given transport.
 */
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
    /// <summary>
    /// Inner presentation of device command associated with a device
    /// </summary>
    internal interface IInternalDeviceCommand<TDeviceType, TListener, TInput, TOutput>
        : IDeviceCommand<TDeviceType, TListener, TInput, TOutput>
        where TDeviceType : DeviceType
        where TListener : IDeviceCommandListener
    {
        /// <summary>
        /// Returns the processor that runs this command over the supplied transporter.
        /// </summary>
        ICommandProcessor<TInput, TOutput, TListener> ResolveCommandProcessor(ITransporter transporter);
    }
}
