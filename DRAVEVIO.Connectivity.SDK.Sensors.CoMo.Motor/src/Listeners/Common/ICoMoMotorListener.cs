namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners.Common
{
    /// <summary>
    /// Listener of every CoMo motor command, for a client that listens to all of them as one object.
    /// </summary>
    public interface ICoMoMotorListener : ICoMoMotorProcessorListener, IReadMeasurementsListener, IReadNameplateListener,
        IWriteNameplateListener, IReadTrendListener
    {
    }
}
