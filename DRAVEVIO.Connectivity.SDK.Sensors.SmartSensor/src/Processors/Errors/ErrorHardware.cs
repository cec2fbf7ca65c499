/*
 * Holds the SDK codes 200 to 205 for hardware faults; ErrorLvdau reuses some of them when it maps
 * sensor bytes.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors
{
    internal class ErrorHardware
    {
        public const int FlashErase = 200;
        public const int FlashFail = 201;
        public const int FlashWrite = 202;
        public const int NoFlashLoaded = 203;
        public const int RtcFail = 204;
        public const int SensorHardware = 205;
    }
}
