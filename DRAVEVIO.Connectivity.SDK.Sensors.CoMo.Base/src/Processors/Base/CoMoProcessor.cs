/*
 * Base class for the sensor's Bluetooth processors that adds shared reply handling.
 * DispatchDataReceivedAsync treats the first two bytes of each notification as the header and the
 * rest as the payload. A header flagged as an error raises ResponseError with the payload's first
 * byte as the code. Input shorter than two bytes raises InvalidResponse, and any other input goes
 * to the handler. Subclasses call HandleHeaderErrors to check the expected end-of-transmission
 * flag and sequence number, and CancelAsync stops every listen address.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base
{
    internal abstract class CoMoProcessor<TInput, TOutput, TListener> : ProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, CoMoError>, IDataReceivedDispatcher
        where TListener : ICoMoProcessorListener
    {
        public CoMoProcessor(BluetoothTransporter transporter) : base(transporter) { }

        public async Task<bool> DispatchDataReceivedAsync(byte[] data,
            Extensions.OnDataReceivedHandler dataHandler)
        {
            if (ParseReceivedData(data, out var header, out var payload))
            {
                if (CoMoDecoder.IsError(header))
                {
                    ThrowErrorEvents(new CoMoError(CoMoErrorType.ResponseError, (CoMoErrorCode) payload[0]));
                    return false;
                }

                // The handler's bool becomes the value passed back to the transporter through
                // TransporterExtensions.
                return await dataHandler?.Invoke(header, payload);
            }

            ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidResponse));
            return false;
        }

        protected void HandleHeaderErrors(byte[] header, int sequenceNumber, bool? isComplete = null)
        {
            // A mismatched EOT flag is reported as PacketSizeConflict and the sequence check is
            // then skipped, so one call raises at most one error.
            if (isComplete != null && CoMoDecoder.IsEot(header) != isComplete)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.PacketSizeConflict));
                return;
            }
            if (CoMoDecoder.GetSequenceNumber(header) != sequenceNumber)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.SequenceMismatch));
            }
        }

        protected override async Task CancelAsync()
        {
            Exception exception = null;
            // Each address is tried even after a failure; only the last exception caught is
            // rethrown once all have been tried.
            foreach (var address in Addresses.ListenAddresses)
            {
                try
                {
                    await Transporter.StopListenCharacteristicAsync(address);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            }

            if (exception != null)
            {
                throw exception;
            }
        }

        private bool ParseReceivedData(byte[] data, out byte[] header, out byte[] payload)
        {
            if ((data?.Count() ?? 0) < 2)
            {
                header = null;
                payload = null;
                return false;
            }

            header = data.Take(2).ToArray();
            payload = data.Skip(2).ToArray();
            return true;
        }
    }
}
