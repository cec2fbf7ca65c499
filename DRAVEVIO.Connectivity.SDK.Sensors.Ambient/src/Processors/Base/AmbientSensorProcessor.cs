/*
 * Base for ambient sensor processors. It fixes the transporter type to BluetoothTransporter and
 * the error type to CommandErrorBase, and it limits listeners to IAmbientSensorProcessorListener
 * types.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Processors.Base
{
    using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
    using DRAVEVIO.Connectivity.SDK.Core.Communication;
    using DRAVEVIO.Connectivity.SDK.Core.Connection;
    using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners;

    /// <summary>
    /// Base class for AmbientSensor(tm) processors. Relies on connection state.
    /// </summary>
    internal abstract class AmbientSensorProcessor<TInput, TOutput, TListener>
        : ProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, CommandErrorBase>
        where TListener : IAmbientSensorProcessorListener
    {
        /// <summary>
        /// Passes the transporter to ProcessorBase, which makes it available to subclasses as
        /// Transporter.
        /// </summary>
        public AmbientSensorProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }
    }
}
