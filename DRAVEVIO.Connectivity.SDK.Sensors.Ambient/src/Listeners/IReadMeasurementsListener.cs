namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners
{
    /// <summary>
    /// Listener of the ReadMeasurements(tm) command; the measurements come back as its result.
    /// </summary>
    public interface IReadMeasurementsListener : IAmbientSensorProcessorListener
    {
    }
}
