namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common
{
    /// <summary>
    /// Listener of every EcmDrive command, for a client that listens to all of them as one object.
    /// </summary>
    public interface IEcmDriveListener : IEcmDriveProcessorListener, IReadNameplateListener, IReadMeasurementsListener,
        IReadMeasurementsNumberListener, IWriteTimeListener
    {
    }
}
