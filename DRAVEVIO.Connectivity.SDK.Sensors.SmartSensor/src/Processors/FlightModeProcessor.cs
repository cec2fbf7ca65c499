using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    /// <summary>
    /// Sends the flight mode request. The sensor powers off at once, so no notification is awaited;
    /// true means the request was sent.
    /// </summary>
    internal class FlightModeProcessor : MaintenanceProcessor<object, bool, ISmartSensorProcessorListener>
    {
        public FlightModeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object data)
        {
            return await Transporter.WriteAsync(SmartSensorRequestFactory.BuilFlightModeRequest());
        }
    }
}
