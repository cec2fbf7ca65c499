using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners
{
    /// <summary>
    /// Listener of every pump sensor command, for a client that listens to all of them as one object.
    /// </summary>
    public interface IPumpSensorListener : IPumpSensorProcessorListener, IReadMeasurementsListener, IReadNameplateListener,
        IWriteNameplateListener, IReadCumulativeListener, IReadTrendListener, ISelfTestListener, IAuthenticateAidListener,
        IAuthenticatePinListener, IAuthenticateResetListener, IReadRawDataListener, IReadUidListener, IReadMacListener,
        IReadFirmwareListener, IReadBatteryListener, IWriteFirmwareListener, IWriteTimeListener, ISetTimezoneListener,
        IFactoryResetListener, ISetPowerSavingConfigListener, IDamageReportListener, IReadConfigListener,
        IWriteConfigListener, ISetSpeedSyncListener
    {
    }
}
