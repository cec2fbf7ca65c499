/*
 * Shared base for the drive's Bluetooth processors. Every notification is checked against the
 * command the processor expects before its handler runs. A valid reply goes to the handler as a
 * copy, and a rejected one becomes error events. Cancelling only stops listening on the
 * characteristic.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors.Base
{
    internal abstract class EcmDriveProcessor<TInput, TOutput, TListener>
           : ProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, EcmError>, IDataReceivedDispatcher
           where TListener : IEcmDriveProcessorListener
    {
        public EcmDriveProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        public async Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler, byte[] expectedCommand)
        {
            if (EcmDriveDecoder.ValidateResponse(data, expectedCommand, out EcmError error))
            {
                // ToArray passes the handler a new array, and the handler's bool becomes the
                // dispatcher's result.
                return await dataHandler?.Invoke(data.ToArray());
            }
            else
            {
                // The handler is skipped for a rejected reply, so any listener callback it would
                // raise is never sent.
                this.ThrowErrorEvents(error);

                return false;
            }
        }

        protected override async Task CancelAsync()
        {
            await Transporter.StopListenCharacteristicAsync();
        }
    }
}
