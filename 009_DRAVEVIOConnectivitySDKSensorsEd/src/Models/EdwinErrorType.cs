namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    /// <summary>
    /// FeatureNotSupported and FirmwareCouldNotBeRead relate to firmware version checks rather than
    /// transport failures.
    /// </summary>
    public enum EdwinErrorType
    {
        Auth,
        Permission,
        CharacteristicNotFound,
        NoResponse,
        FirmwareCouldNotBeRead,
        FeatureNotSupported
    }
}
