using System;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Commands
{
    /// <summary>
    /// This class is used to create a device command for the device type <see cref="PumpSensorDeviceType"/>.
    /// Commands provide a container to invoke a processor and return the result of the command in the form of <see cref="ICommandResult"/>.
    /// An activity is needed to wait for the <see cref="ICommandResult"/>. See extension method on <see cref="DeviceCommandBase{T}.ExecuteActivityAsync()"/>
    /// to directly wait for the result of the command.
    /// </summary>
    /// <typeparam name="TListener">The type of the listener.</typeparam>
    /// <typeparam name="TInput">The type of the input for the processor.</typeparam>
    /// <typeparam name="TOutput">The type of the output for the processor.</typeparam>
    /// <seealso cref="DeviceCommandBase{PumpSensorDeviceType}" />
    public class PumpSensorCommand<TListener, TInput, TOutput> : DeviceCommandBase<PumpSensorDeviceType, TListener, TInput, TOutput>
        where TListener : ISmartSensorProcessorListener
    {
        /// <summary>
        /// Internal, so only the SDK can bind a processor type; the listener must be a smart-sensor
        /// processor listener, and whether a connection is needed is set per command.
        /// </summary>
        internal PumpSensorCommand(Type processorType, bool isConnectionRequired)
            : base(processorType, isConnectionRequired)
        {
        }
    }
}
