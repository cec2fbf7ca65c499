/*
 * Binds a listener, input and output type to the SmartSensor device type on the core command base,
 * keeping only the processor type and connection flag.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Commands
{
    public class SmartSensorDeviceCommand<TListener, TInput, TOutput>
        : DeviceCommandBase<SmartSensorDeviceType, TListener, TInput, TOutput>
        where TListener : ISmartSensorProcessorListener
    {
        /// <summary>
        /// Internal, so code outside this assembly can only use the command instances declared in
        /// SmartSensorCommands.
        /// </summary>
        internal SmartSensorDeviceCommand(Type processorType, bool isConnectionRequired)
            : base(processorType, isConnectionRequired)
        { }
    }
}
