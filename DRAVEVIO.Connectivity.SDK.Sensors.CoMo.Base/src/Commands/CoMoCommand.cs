/*
 * Ties a CoMo command's listener, input and output types to its processor type and connection
 * need. The internal constructor limits creation to this assembly, such as CoMoCommands.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands
{
    public class CoMoCommand<TListener, TInput, TOutput> : DeviceCommandBase<CoMoDeviceType, TListener, TInput, TOutput> where TListener : ICoMoProcessorListener
    {
        internal CoMoCommand(Type processorType, bool isConnectionRequired) : base(processorType, isConnectionRequired)
        {
        }
    }
}
