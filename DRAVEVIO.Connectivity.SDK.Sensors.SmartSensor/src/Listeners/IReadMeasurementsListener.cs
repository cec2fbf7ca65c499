/*
 * Callback contract for a measurement read. It joins the sensor-processor, command-error and
 * flow-event listeners, with measurements as the flow payload, and adds hooks for battery,
 * self-test, SpeedMagRMS write and trend-on-demand results.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;


namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface IReadMeasurementsListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>,
        IFlowEventListener<SmartSensorMeasurementsResponse>
    {
        void OnResultUpToDate(SmartSensorMeasurementsResponse measurements);
        void OnBatteryRead(float batteryVoltage);
        void OnSelfTestComplete(SmartSensorSelfTest result);
        void OnSpeedMagRMSWriteComplete(bool success);
        void OnReadTrendOnDemandComplete(bool isSuccess);    
    }
}
