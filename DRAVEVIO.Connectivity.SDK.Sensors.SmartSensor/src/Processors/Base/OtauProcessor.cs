/*
 * Base for processors of command group 2, filtering each response before the subclass handler
 * runs. A reply carrying the group's error subcommand becomes an ErrorOtau error from its second
 * byte, offered to HandleCommandError and otherwise raised as an event; a reply for another
 * subcommand raises a mismatch. Both cases stop handling.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base
{
    /// <summary>
    /// OTAU command processor base.
    /// </summary>
    /// <typeparam name="TInput">The input parameter type.</typeparam>
    /// <typeparam name="TOutput">The output object type.</typeparam>
    internal abstract class OtauProcessor<TInput, TOutput, TListener> :
        SmartSensorProcessor<TInput, TOutput, TListener>
        where TListener : ISmartSensorProcessorListener
    {
        public OtauProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        #region Protected Members

        protected override bool HandleInvalidData(byte[] data, byte expectedSubcommand)
        {
            byte responseSubcommand = SmartSensorDecoder.DecodeResponseSubcommandCommand(data[0]);
            if (responseSubcommand == CommandsCheck.RESP_OTAU_ERROR)
            {
                // An unlisted code maps to the None entry, while the raw byte is still kept in
                // SensorValue.
                CommandError error = ErrorOtau.From(data[1]);
                if (!HandleCommandError(error, data))
                {
                    ThrowErrorEvents(error);
                }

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
                // The base dispatcher compares this with the decoded header of every reply before
                // HandleInvalidData runs.
                return 2;
            }
        }

        #endregion // Protected Members
    }
}
