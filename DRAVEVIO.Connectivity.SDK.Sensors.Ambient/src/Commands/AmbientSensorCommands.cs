namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Commands
{
    using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models;
    using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Processors;
    using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners;

    /// <summary>
    /// This is the entry point for all available commands.
    /// </summary>
    public static class AmbientSensorCommands
    {
        /// <summary>
        /// Create a new instance of the command, based on the reference.
        /// </summary>
        /// <param name="reference">The reference command.</param>
        /// <param name="processorType">The processor type.</param>
        /// <param name="isConnectionRequired">if set to <c>true</c> command requires a connection.
        /// Otherwise the command should work only on advertised data.</param>
        /// <returns>A newly created AmbientSensorCommand instance.</returns>
        private static AmbientSensorCommand<TListener, TInput, TOutput> New<TListener, TInput, TOutput>(
            AmbientSensorCommand<TListener, TInput, TOutput> reference, 
            System.Type processorType,
            bool isConnectionRequired = false) 
            where TListener : IAmbientSensorProcessorListener
        {
            // The reference argument is unused; it only lets the compiler infer the generic
            // arguments from the field type, which is still null while the field is being
            // initialised.
            return new AmbientSensorCommand<TListener, TInput, TOutput>(processorType, isConnectionRequired);
        }

        /// <summary>
        /// The ReadMeasurements(tm) command.
        /// </summary>
        public static readonly AmbientSensorCommand<IReadMeasurementsListener, AmbientMeasurementsRequest, AmbientMeasurementsResponse> ReadMeasurements =
            New(ReadMeasurements, typeof(ReadMeasurementsProcessor));
    }
}
