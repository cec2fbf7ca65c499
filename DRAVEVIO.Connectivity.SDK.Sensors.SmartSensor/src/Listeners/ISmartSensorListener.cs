namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    /// Listener of every Smart Sensor command, for a client that listens to all of them as one object.
    /// </summary>
    public interface ISmartSensorListener : IAuthenticateAidListener, IAuthenticatePinListener, IAuthenticateResetListener,
        IDamageReportListener, IFactoryResetListener, IReadBatteryListener, IReadCumulativeListener, IReadFirmwareListener,
        IReadMacListener, IReadMeasurementsListener, IReadNameplateListener, IReadTrendListener, IReadUidListener,
        ISelfTestListener, ISetPowerSavingConfigListener, ISetTimezoneListener, IWriteFirmwareListener, IWriteNameplateListener,
        IWriteTimeListener, IReadRawDataListener, IReadConfigListener, IWriteConfigListener, IWriteCalibratedDataListener,
        IReadCalibratedDataListener, IReadTrendOnDemandListener, ISetSpeedSyncListener
    {
    }
}
