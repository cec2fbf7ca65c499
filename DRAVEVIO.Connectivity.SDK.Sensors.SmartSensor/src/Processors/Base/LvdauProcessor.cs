/*
 * Base for processors of command group 1, validating each response before the subclass handler
 * sees it. A response whose subcommand decodes to the group's error code becomes an ErrorLvdau
 * error built from its second byte; any subcommand other than the expected one becomes a mismatch.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base
{
    /// <summary>
    /// Command processor for LVDAU sub-command group.
    /// </summary>
    /// <typeparam name="TInput">The input parameter type.</typeparam>
    /// <typeparam name="TOutput">The output object type.</typeparam>
    internal abstract class LvdauProcessor<TInput, TOutput, TListener> :
        SmartSensorProcessor<TInput, TOutput, TListener>
        where TListener : ISmartSensorProcessorListener
    {
        public LvdauProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }    

        protected override bool HandleInvalidData(byte[] data, byte expectedSubcommand)
        {
            byte responseSubcommand = SmartSensorDecoder.DecodeResponseSubcommandCommand(data[0]);
            // The error check runs first, because an error reply does not carry the expected
            // subcommand.
            if (responseSubcommand == CommandsCheck.RESP_LVDAU_ERROR)
            {
                CommandError error = ErrorLvdau.From(data[1]);
                if (!HandleCommandError(error, data))
                {
                    ThrowErrorEvents(error);
                }

                // Returning true stops the base dispatcher, so the data handler is skipped even
                // when HandleCommandError claims the error.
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
                return 1;
            }
        }
    }
}
