namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners.Common
{
    /// <summary>
    /// Listener of every Edwin command the app sends, for a client that listens to all of them as one object.
    /// </summary>
    public interface IEdwinListener : IEdwinProcessorListener, IAuthenticateListener, IAuthenticateResetListener,
        IWriteTimeListener, IReadMeasurementsListener, IReadNameplateListener, IWriteNameplateListener,
        IReadFirmwareRevisionListener, IReadManufacturerNameListener, IReadHardwareRevisionListener,
        IWriteFirmwareListener, IReadSelfTestListener, IReadRawDataListener, IReadSettingsListener, IWriteSettingsListener
    {
    }
}
