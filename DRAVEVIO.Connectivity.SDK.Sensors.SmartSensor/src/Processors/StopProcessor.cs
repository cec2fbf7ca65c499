/*
 * Sends the stop frame to the sensor and returns true as soon as the write completes. The input
 * argument is ignored, and no reply from the device is awaited, unlike the processors that listen
 * for a notification.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using System.Threading.Tasks;


namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    internal class StopProcessor : LvdauProcessor<object, bool, ISmartSensorProcessorListener>
    {
        public StopProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object data)
        {
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            return true;
        }
    }
}
