/*
 * Shared base for sensor command processors that screens every reply in steps before its handler
 * sees it. DispatchDataReceivedAsync checks the header against the subclass's CommandType, then
 * lets HandleInvalidData reject the reply, and only then passes the payload without its first byte
 * to the handler. Group bases decide what counts as an error, and HandleCommandError lets a
 * concrete processor claim an error so that no event is raised.
 */
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base
{
    /// <summary>
    /// Base class for all Smart Sensor command processors.
    /// </summary>
    /// <typeparam name="TInput">The input parameter type.</typeparam>
    /// <typeparam name="TOutput">The output object type.</typeparam>
    /// <typeparam name="TListener">The listener type.</typeparam>
    internal abstract class SmartSensorProcessor<TInput, TOutput, TListener> :
        ProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, CommandError>,
        IDataReceivedDispatcher
        where TListener : ISmartSensorProcessorListener
    {
        public SmartSensorProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
            // do nothing
        }

        #region Public Members

        public async Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler, byte expectedSubCommand)
        {
            // First byte of the data contains: commandType, subcommand, error
            if (SmartSensorDecoder.DecodeResponseHeaderCommand(data[0]) != CommandType)
            {
                // A wrong command type raises a mismatch and returns false before any
                // group-specific check runs.
                ThrowErrorEvents(new CommandError(CommandErrorType.CommandMismatch));
                return false;
            }

            if (HandleInvalidData(data, expectedSubCommand))
            {
                return false;
            }

            // The header byte is dropped, so handlers see the payload from index 0; an empty array
            // throws at data[0] before this point.
            return await dataHandler(data.Skip(1).ToArray());
        }

        #endregion // Public Members

        #region Protected Members

        protected abstract byte CommandType { get; }

        protected virtual bool HandleInvalidData(byte[] data, byte expectedSubcommand) { return false; }

        /// <summary>
        /// Returning true suppresses the error event in the group bases; the default lets every
        /// error be raised.
        /// </summary>
        protected virtual bool HandleCommandError(CommandError commandError, byte[] data) { return false; }

        protected override async Task CancelAsync()
        {
            await Transporter.StopListenCharacteristicAsync();
        }

        #endregion // Protected Members
    }
}
