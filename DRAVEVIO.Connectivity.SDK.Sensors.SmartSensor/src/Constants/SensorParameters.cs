/*
 * Fixed sizes, defaults and thresholds for framing and reading sensor messages, with the tag
 * config size picked by firmware version.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants
{
    internal class SensorParameters
    {
        // Size of all message formats header byte
        internal const int FormatHeaderBytes = 1;

        internal const short DefaultPassword = 0; //Equivalent 0000

        internal const int MacSize = 6;
        internal const int FirmwareSize = 15;

        internal const int NameplateSize = 179;
        /// <summary>
        /// At 16 bytes per packet, the 179-byte nameplate takes 12 packets, the last holding 3
        /// bytes.
        /// </summary>
        internal const int NameplateWritePacketSize = 16;
        internal const int NameplateBearingSize = 10;
        internal const int NameplateMotorNameSize = 40;
        internal const int NameplateSerialSize = 20;

        internal const int CumulativeSize = 16;

        internal const int TrendSize = 29;
        internal const int TrendSizeExtended = 32;
        internal const int TrendSizeExtendedKPI = 48;
        internal const int MaxTrendCount = 720;

        internal const int PowerNoLoad = 0;

        internal const int RawMotorTrendSize = 18444;
        internal const int RawPumpTrendSize = 12296;

        internal const int TimeIndexSize = 3;

        internal const int TagConfigSizeBefore9_0 = 19;
        internal const int TagConfigSizeAfter9_0 = 20;
        /// <summary>
        /// At 16 bytes per packet, a 19- or 20-byte tag config takes 2 packets.
        /// </summary>
        internal const int TagConfigPacketSize = 16;

        internal const int SpeedMagRMSSize = 11;
        internal const int SpeedSyncMACSize = 6;

        /// <summary>
        /// Firmware "9.0" or later gives 20 bytes and anything lower gives 19; the ?. keeps a null
        /// version from calling ToVersion.
        /// </summary>
        internal static int GetTagConfigSize(string firmwareVersion)
            => firmwareVersion?.ToVersion() >= Firmware.Version9_0.ToVersion() ? TagConfigSizeAfter9_0 : TagConfigSizeBefore9_0;

        /// <summary>
        /// Health states rank Ok 0, Warning 1, Alarm 2, and each metric's warning level sits below
        /// its alarm level, e.g. overload 100 against 110.
        /// </summary>
        internal class Health
        {
            internal const int Alarm = 2;
            internal const int Warning = 1;
            internal const int Ok = 0;

            internal const short BrokenRotorWarningLevel = 25;
            internal const short BrokenRotorAlarmLevel = 50;

            internal const float CoolWarningLevel = 70;
            internal const float CoolAlarmLevel = 80;

            internal const short EccentricityWarningLevel = 25;
            internal const short EccentricityAlarmLevel = 50;

            internal const float OverloadWarningLevel = 100;
            internal const float OverloadAlarmLevel = 110;
        }
    }
}
