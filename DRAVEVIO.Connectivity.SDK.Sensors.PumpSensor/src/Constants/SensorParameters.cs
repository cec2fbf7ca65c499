/*
 * Fixed byte sizes for pump sensor records and packets, plus two helpers that choose the nameplate
 * and trend record size from a firmware version string.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Constants
{
    internal static class SensorParameters
    {
        private const int NameplateSizeBefore2_1 = 60;
        private const int NameplateSizeAfter2_1 = 61;
        internal const int NameplateModelSize = 20;
        internal const int CumulativeSize = 6;
        internal const int TrendSizeBefore2_1 = 50;
        internal const int TrendSizeAfter2_1 = 52;
        internal const int TrendSizeAfter2_4 = 56;
        internal const int NameplateWritePacketSize = 16;
        internal const int TimeIndexSize = 3;

        internal static int GetNameplateSize(string firmwareVersion)
        {
            // Example: "2.1" or "2.3" gives 61 and "2.0" gives 60; Version.Parse throws on a null
            // or malformed string.
            return Version.Parse(firmwareVersion) >= Version.Parse(Firmware.Version2_1) ? NameplateSizeAfter2_1 : NameplateSizeBefore2_1;
        }
        internal static int GetTrendSize(string firmwareVersion)
        {
            // Checked first because any version at or above 2.4 would also pass the 2.1 test:
            // "2.4" gives 56, "2.2" gives 52 and "1.5" gives 50.
            if(Version.Parse(firmwareVersion) >= Version.Parse(Firmware.Version2_4))
            {
                return TrendSizeAfter2_4;
            }
            return Version.Parse(firmwareVersion) >= Version.Parse(Firmware.Version2_1) ? TrendSizeAfter2_1 : TrendSizeBefore2_1;
        }
    }
}
