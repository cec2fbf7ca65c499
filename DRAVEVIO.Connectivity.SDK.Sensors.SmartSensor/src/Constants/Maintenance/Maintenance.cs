/*
 * Sizes and positions for reading a sensor self-test result, whose expected length is picked by
 * firmware version.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Maintenance
{
    internal class Maintenance
    {
        internal const int SelfTestMicSamples7_8 = 3072; // (for 7.8)
        internal const int SelfTestMicSamples7_9 = 40; // fixed (for 7.9)
        /// <summary>
        /// 12288 = 3072 microphone samples × 4 bytes; the whole 7.8 result is 18 bytes more.
        /// </summary>
        internal const int SelfTestMicSize7_8 = 12288; // (for 7.8)
        internal const int SelfTestResultSize7_8 = 12306; // fixed (for 7.8)
        internal const int SelfTestResultSize7_9 = 58; // fixed (for 7.9)
        internal const byte MagnetometerXPosition = 0;
        internal const byte MagnetometerYPosition = 1;
        internal const byte MagnetometerZPosition = 2;
        /// <summary>
        /// Error positions restart at 0, separate from the magnetometer axis positions above.
        /// </summary>
        internal const byte MagnetometerErrorPosition = 0;
        internal const byte AccelerometerErrorPosition = 1;
        internal const byte TemperatureBmcErrorPosition = 2;
        internal const byte TemperatureSiErrorPosition = 3;
        internal const byte MicrophoneErrorPosition = 4; // fixed (for 7.9)

        /// <summary>
        /// Only the exact string "7.8" gives 12306; anything else, including null or "7.80", gives
        /// 58.
        /// </summary>
        internal static int GetSelfTestSize(string firmwareVersion)
            => firmwareVersion == Firmware.Version7_8 ? SelfTestResultSize7_8 : SelfTestResultSize7_9;
    }
}
