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
        FeatureNotSupported,

        /// <summary>
        /// An exception was caught while the command ran.
        /// </summary>
        ExceptionCaught,

        /// <summary>
        /// The sensor reported a hardware fault; Code holds its error code.
        /// </summary>
        Hardware
    }
}
