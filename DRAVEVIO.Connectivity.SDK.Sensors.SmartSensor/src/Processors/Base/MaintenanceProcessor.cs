/*
 * Base for processors of command group 4, screening each response before the subclass handler
 * runs. An error subcommand is turned into a maintenance error from the code in the second byte,
 * raised as an event unless HandleCommandError claims it, and handling stops; a subcommand other
 * than the expected one raises a mismatch and also stops handling.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base
{
    /// <summary>
    /// Maintenance command processor base.
    /// </summary>
    /// <typeparam name="TInput">The input parameter type.</typeparam>
    /// <typeparam name="TOutput">The output object type.</typeparam>
    internal abstract class MaintenanceProcessor<TInput, TOutput, TListener> :
        SmartSensorProcessor<TInput, TOutput, TListener>
        where TListener : ISmartSensorProcessorListener
    {
        public MaintenanceProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        #region Protected Members

        protected override bool HandleInvalidData(byte[] data, byte expectedSubcommand)
        {
            byte responseSubcommand = SmartSensorDecoder.DecodeResponseSubcommandCommand(data[0]);
            if (responseSubcommand == CommandsCheck.RESP_ERROR)
            {
                // Unknown codes fall back to the None entry of ErrorMaintenance, and sensor code
                // 16 maps to InvalidDayConfig.
                CommandError error = ErrorMaintenance.From(data[1]);
                if (!HandleCommandError(error, data))
                {
                    ThrowErrorEvents(error);
                }

                // True means the reply was dealt with here; the dispatcher then returns false
                // without calling the data handler.
                return true;
            }

            if (responseSubcommand != expectedSubcommand)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.CommandMismatch));
                return true;
            }

            return false;
        }

        protected override byte CommandType
        {
            get
            {
                return 4;
            }
        }

        #endregion // Protected Members
    }
}
