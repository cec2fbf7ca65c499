/*
 * Command type tied to the ambient sensor device type; it hands a processor type and a connection
 * flag to DeviceCommandBase, which pairs the command with the processor that runs it.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Commands
{
    using System;

    using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
    using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations;
    using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners;

    /// <summary>
    /// Subclass of DeviceCommand which contains an AmbientSensor(tm).
    /// </summary>
    public class AmbientSensorCommand<TListener, TInput, TOutput> : DeviceCommandBase<AmbientSensorDeviceType, TListener, TInput, TOutput>
        where TListener : IAmbientSensorProcessorListener
    {
        /// <summary>
        /// Internal, so instances come only from AmbientSensorCommands.New inside this assembly.
        /// </summary>
        internal AmbientSensorCommand(Type processorType, bool isConnectionRequired)
            : base(processorType, isConnectionRequired)
        {
        }
    }
}
