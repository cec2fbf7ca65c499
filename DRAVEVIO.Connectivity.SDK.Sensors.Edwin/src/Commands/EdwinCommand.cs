/*
 * Ties the shared device command base to the Edwin device type, accepting only Edwin processor
 * listeners.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands
{
    public class EdwinCommand<TListener, TInput, TOutput> : DeviceCommandBase<EdwinDeviceType, TListener, TInput, TOutput>
        where TListener : IEdwinProcessorListener
    {
        /// <summary>
        /// Internal, so commands are created only inside this assembly, as the fields of
        /// EdwinCommands are.
        /// </summary>
        internal EdwinCommand(Type processorType, bool isConnectionRequired) : base(processorType, isConnectionRequired)
        {
        }
    }
}
