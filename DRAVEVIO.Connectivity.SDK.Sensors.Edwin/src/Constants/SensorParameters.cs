/*
 * Fixed sizes for sensor data fields and transfers; AesKeySize of 16 fits a 128 bit AES key and
 * PassKey of 2 fits a ushort.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants
{
    internal class SensorParameters
    {
        internal const int NameplateSize = 128;
        internal const int TimeSize = 4;
        internal const int HistoricalDataSize = 32;
        internal const int SensorDescription = 64;
        internal const int SensorAddress = 6;
        internal const int FirmwareFileSize = 4;
        internal const int PassKey = 2;
        internal const int AesKeySize = 16;
        internal const int RawDataSize = 16384;
        internal const int SettingsSize = 32;
    }
}
