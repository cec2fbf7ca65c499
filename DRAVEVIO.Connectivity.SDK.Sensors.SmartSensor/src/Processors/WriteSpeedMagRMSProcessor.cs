/*
 * Sends a speed/magnitude RMS request and waits for one notification in reply. Any notification
 * counts as an acknowledgement and sets _success. Listeners receive the result, and ExecuteAsync
 * returns it whether or not a reply arrived.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    internal class WriteSpeedMagRMSProcessor : MaintenanceProcessor<SmartSensorSpeedMagRMS, bool, IWriteSpeedMagRMSListener>
    {
        private bool _success;

        public WriteSpeedMagRMSProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(SmartSensorSpeedMagRMS speedMagRms)
        {
            byte[] requestData = SmartSensorRequestFactory.BuildSpeedMagRMSRequest(speedMagRms);
            await Transporter.WriteAndListenSingleNotifyAsync(requestData, OnAckAsync, this, 0);

            // This runs after the listen call returns. _success is false here unless OnAckAsync
            // ran.
            Listeners.DispatchEvents(p => p.OnSpeedMagRMSWriteComplete(_success));
            return _success;
        }

        private async Task<bool> OnAckAsync(byte[] data)
        {
            // The payload is not checked; receiving the notification alone marks success.
            _success = true;
            return false;
        }
    }
}
