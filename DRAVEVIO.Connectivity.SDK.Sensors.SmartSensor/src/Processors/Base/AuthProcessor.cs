/*
 * Base for processors of command group 3, checking each response's subcommand and status byte and
 * reporting generated AIDs to listeners. Responses reach HandleInvalidData through the base
 * dispatcher; a wrong subcommand stops handling, while a NACK status raises an error event unless
 * HandleCommandError claims it, and processing still goes on. GenerateNewAidAsync writes a
 * generate request and routes the reply to OnAidGenerateAsync, which dispatches the decoded AID
 * and then the DispatchSuccess hook.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base
{
    /// <summary>
    /// Command processor for authentication subcommand group.
    /// </summary>
    /// <typeparam name="TInput">The input parameter type.</typeparam>
    /// <typeparam name="TOutput">The output object type.</typeparam>
    internal abstract class AuthProcessor<TInput, TOutput, TListener> :
        SmartSensorProcessor<TInput, TOutput, TListener>
        where TListener : IAuthenticateListener
    {
        public AuthProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        #region Protected Members

        protected override byte CommandType
        {
            get
            {
                // Compared with the decoded header of every response in DispatchDataReceivedAsync;
                // a response of another group is rejected as a mismatch.
                return 3;
            }
        }

        protected override bool HandleInvalidData(byte[] data, byte expectedSubcommand)
        {
            if (SmartSensorDecoder.DecodeResponseSubcommandCommand(data[0]) != expectedSubcommand)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.CommandMismatch));
                return true;
            }

            // Status and reason are both packed into the second byte, so a response must hold at
            // least two bytes.
            byte statusCode = SmartSensorDecoder.DecodeAuthStatus(data[1]);
            byte reasonCode = SmartSensorDecoder.DecodeAuthReason(data[1]);

            if (statusCode == Constants.Auth.ResponseAuth.StatusNack)
            {
                CommandError error = ErrorAuth.From(reasonCode);
                if (!HandleCommandError(error, data))
                {
                    ThrowErrorEvents(error);
                }
            }

            // Unlike the other group bases, a NACK still returns false here, so the subclass data
            // handler runs after the error event.
            return false;
        }

        protected void DispatchGeneratedAid(byte[] rawAid)
        {
            // A null raw AID is forwarded as null, so listeners still receive the event without a
            // decoded value.
            var aid = rawAid == null ? null : SmartSensorDecoder.DecodeAid(rawAid);
            Listeners.DispatchEvents(p => p.OnAidGenerated(aid));
        }

        protected async Task GenerateNewAidAsync()
        {
            var request = SmartSensorRequestFactory.BuildGenerateAid();
            // The trailing 4 is passed unchanged to the transporter, along with this processor,
            // which is an IDataReceivedDispatcher.
            await this.Transporter.WriteAndListenSingleNotifyAsync(request, OnAidGenerateAsync, this, 4);
        }

        #endregion // Protected Members

        #region Private Members

        /// <summary>
        /// (Nested Task) AID generation handler.
        /// </summary>
        /// <param name="data">The data for the command.</param>
        /// <returns>Listen status.</returns>
        private async Task<bool> OnAidGenerateAsync(byte[] data)
        {
            byte generateAidStatusInfo = SmartSensorDecoder.DecodeAuthStatus(data[0]);
            if (generateAidStatusInfo == 0)
            {
                // Only a zero status dispatches an AID; with any other status no AID event is
                // sent, yet success is still reported below.
                DispatchGeneratedAid(data.Skip(1).ToArray());
            }

            DispatchSuccess();

            // Returned to the transporter as the listen status.
            return false;
        }

        /// <summary>
        /// Dispath success event for implementing class.
        /// </summary>
        protected virtual void DispatchSuccess()
        {
        }

        #endregion // Private Members
    }
}
