/*
 * Characteristic identifiers written as the first eight hex digits of a 128-bit Bluetooth UUID.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants
{
    internal static class Characteristics
    {
        public static readonly string Nameplate = "00001524";
        public static readonly string HistoricalData = "00001525";
        public static readonly string Timeseries = "00001526";
        public static readonly string RealTimeClock = "00001527";
        /// <summary>
        /// These three are the standard Bluetooth Device Information characteristics for firmware
        /// revision, hardware revision and manufacturer name strings.
        /// </summary>
        public static readonly string FirmwareRevision = "00002a26";
        public static readonly string HardwareRevision = "00002a27";
        public static readonly string ManufacturerName = "00002a29";
        public static readonly string UpdateFirmwareSetSize = "00001528";
        public static readonly string UpdateFirmwareSendData = "00001529";
        public static readonly string SelfTest = "00001530";
        public static readonly string Authentication = "00001531";
        public static readonly string Settings = "00001532";
    }
}
