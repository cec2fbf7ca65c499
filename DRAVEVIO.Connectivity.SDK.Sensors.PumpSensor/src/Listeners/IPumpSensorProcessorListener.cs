using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners
{
    /// <summary>
    /// Base listener of the pump sensor's own commands; they run on the Smart Sensor processors.
    /// </summary>
    public interface IPumpSensorProcessorListener : ISmartSensorProcessorListener
    {
    }
}
