/*
 * Callback contract for an on-demand trend read: processor and command-error listening plus one
 * hook receiving the trend.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface IReadTrendOnDemandListener : ISmartSensorProcessorListener, 
        IDeviceCommandListener<CommandError>
    {
        void OnTrendOnDemandRead(SmartSensorTrend trend);
    }
}
