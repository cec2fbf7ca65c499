using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants
{
    /// <summary>
    /// Error codes processors report for failures found on the host side, in the numbering of the
    /// sensor's LVDAU errors.
    /// </summary>
    internal static class Errors
    {
        internal const int ReadFirmwareVersionError = ErrorLvdau.ReadFirmwareFail;

        internal static class Nameplate
        {
            internal const int NameplateNotApplicableError = ErrorLvdau.NameplateNotSet;
            internal const int NameplateMemoryError = ErrorLvdau.NoFlashData;
        }

        internal static class StartCommand
        {
            internal const int ErrorCodeDataSize0 = ErrorLvdau.EmptyData;
        }

        internal static class ReadCommand
        {
            internal const int ErrorCodeSequenceCounter = ErrorLvdau.SequenceMismatch;
        }
    }
}
