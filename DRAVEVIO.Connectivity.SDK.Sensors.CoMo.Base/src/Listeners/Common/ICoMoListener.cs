namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners.Common
{
    /// <summary>
    /// Listener of every command the CoMo sensors share, for a client that listens to all of them as one object.
    /// </summary>
    public interface ICoMoListener : ICoMoProcessorListener, IAuthenticateListener, IReadBatteryListener, IReadFirmwareListener,
        IReadConfigListener, IWriteConfigListener, IChangeSensorProfileListener, IWriteTimeListener, IChangeOperatingModeListener
    {
    }
}
