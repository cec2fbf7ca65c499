using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Maintenance;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    /// <summary>
    /// Resets the sensor to its factory state. The request carries the checksum of its command
    /// byte, so a stray byte cannot reset the sensor; the sensor acknowledges the reset.
    /// </summary>
    internal class FactoryResetProcessor : MaintenanceProcessor<object, bool, IFactoryResetListener>
    {
        private bool _success;

        public FactoryResetProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object data)
        {
            var crc = SensorUtils.ComputeChecksum(new[] { (byte)Command.Factory });
            var request = SmartSensorRequestFactory.BuildFactoryRequest(crc);
            await Transporter.WriteAndListenSingleNotifyAsync(request, OnAckAsync, this, SubcommandMaintenance.Ack);

            return _success;
        }

        private Task<bool> OnAckAsync(byte[] data)
        {
            _success = true;
            Listeners.DispatchEvents(p => p.OnFactoryResetSuccess());

            return Task.FromResult(false);
        }
    }
}
