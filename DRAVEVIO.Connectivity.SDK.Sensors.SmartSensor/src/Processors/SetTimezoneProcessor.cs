/*
 * Sends a timezone offset in seconds to the sensor and reports whether an acknowledgement arrived.
 * The notification callback records success in a field that ExecuteAsync reads once the
 * transporter call returns.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using System.Threading.Tasks;


namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    internal class SetTimezoneProcessor : MaintenanceProcessor<int, bool, ISetTimezoneListener>
    {
        private bool _success;

        public SetTimezoneProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(int secondsOffset)
        {
            // Reset on each run so that a true left over from an earlier call is not returned when
            // no acknowledgement comes this time.
            _success = false;
            var req = SmartSensorRequestFactory.BuildSetTimezone(secondsOffset);
            await Transporter.WriteAndListenSingleNotifyAsync(req, OnAckAsync, this, 0);
            return _success;
        }

        /// <summary>
        /// Any reply, whatever its bytes, marks success and notifies listeners.
        /// </summary>
        private Task<bool> OnAckAsync(byte[] data)
        {
            _success = true;
            Listeners.DispatchEvents(p => p.OnTimezoneSet());

            return Task.FromResult(false);
        }
    }
}
