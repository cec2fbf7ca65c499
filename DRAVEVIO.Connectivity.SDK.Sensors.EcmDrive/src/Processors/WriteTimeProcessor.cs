/*
 * Sets the drive's real-time clock. ExecuteAsync builds the RTC write request from the caller's
 * TimeWriteRequest, sends it and awaits one notification, which the base class checks against the
 * RTC operation command. A valid reply makes listeners receive OnTimeWrite. A rejected reply
 * raises error events instead.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors
{
    internal class WriteTimeProcessor : EcmDriveProcessor<TimeWriteRequest, bool, IWriteTimeListener>
    {
        public WriteTimeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(TimeWriteRequest request)
        {
            var data = EcmDriveRequestFactory.BuildRtcWriteRequest(request);

            await Transporter.WriteAndListenSingleNotifyAsync(
                        data,
                        OnDataReceivedAsync,
                        this,
                        CommandsConstants.RtcOperationCommand);

            // This does not depend on the reply; the outcome reaches callers through OnTimeWrite
            // or the error events.
            return true;
        }

        private async Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // This handler only runs after the base class has validated the reply.
            Listeners.DispatchEvents(p => p.OnTimeWrite());

            return await Task.FromResult(false);
        }
    }
}
