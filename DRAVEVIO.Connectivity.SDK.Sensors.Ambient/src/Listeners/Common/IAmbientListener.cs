namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners.Common
{
    /// <summary>
    /// Listener of every AmbientSensor(tm) command, for a client that listens to all of them as one object.
    /// </summary>
    public interface IAmbientListener : IAmbientSensorProcessorListener, IReadMeasurementsListener
    {
    }
}
