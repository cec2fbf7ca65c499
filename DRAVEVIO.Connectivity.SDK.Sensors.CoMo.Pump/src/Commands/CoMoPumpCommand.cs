/*
 * Defines the command type that ties the pump device type to a listener, an input and an output
 * type; its internal constructor passes the processor type and the connection flag to the base, so
 * commands can only be created inside this assembly.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Commands
{
    public class CoMoPumpCommand<TListener, TInput, TOutput> :
        DeviceCommandBase<CoMoPumpDeviceType, TListener, TInput, TOutput>
        where TListener : ICoMoProcessorListener
    {
        internal CoMoPumpCommand(Type processorType, bool isConnectionRequired) : base(processorType,
            isConnectionRequired)
        {
        }
    }
}
