/*
 * Motor-specific command type that fixes the device type for the shared command base, and only
 * code in this assembly can create instances of it.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands
{
    public class CoMoMotorCommand<TListener, TInput, TOutput> : DeviceCommandBase<CoMoMotorDeviceType, TListener, TInput, TOutput>
        where TListener : ICoMoProcessorListener
    {
        internal CoMoMotorCommand(Type processorType, bool isConnectionRequired) : base(processorType, isConnectionRequired)
        {
        }
    }
}
