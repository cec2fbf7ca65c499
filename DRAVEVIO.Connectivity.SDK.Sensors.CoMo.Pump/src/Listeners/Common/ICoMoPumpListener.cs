namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners.Common
{
    /// <summary>
    /// Listener of every CoMo pump command, for a client that listens to all of them as one object.
    /// </summary>
    public interface ICoMoPumpListener : ICoMoPumpProcessorListener, IReadMeasurementsListener, IReadNameplateListener,
        IWriteNameplateListener, IReadTrendListener
    {
    }
}
