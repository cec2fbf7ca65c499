/*
 * Sends a speed sync request built from a SmartSensorSpeedSync command and reports whether the
 * sensor answered with a notification. ExecuteAsync writes the request and waits on the
 * transporter, whose notify callback sets a shared success flag that ExecuteAsync then returns.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    internal class SetSpeedSyncProcessor : MaintenanceProcessor<SmartSensorSpeedSync, bool, ISetSpeedSyncListener>
    {
        private bool _success;

        public SetSpeedSyncProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(SmartSensorSpeedSync syncCommand)
        {
            // The flag is cleared first because it is an instance field kept between calls, and
            // only OnAckAsync sets it to true.
            _success = false;
            var requestBytes = SmartSensorRequestFactory.BuildSpeedSyncRequest(syncCommand);

            await Transporter.WriteAndListenSingleNotifyAsync(requestBytes, OnAckAsync, this, 0);

            // Listeners are told the sync finished whether or not an acknowledgement arrived; the
            // returned flag is what tells the two cases apart.
            Listeners.DispatchEvents(p => p.OnSetStartSyncComplete());

            return _success;
        }

        private async Task<bool> OnAckAsync(byte[] data)
        {
            _success = true;

            return await Task.FromResult(false);
        }
    }
}
