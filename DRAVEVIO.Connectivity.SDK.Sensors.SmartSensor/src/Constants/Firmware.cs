/*
 * Firmware version strings; Maintenance compares them by exact string equality, while
 * SensorParameters orders them after ToVersion conversion.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants
{
    internal class Firmware
    {
        internal const string Version7_8 = "7.8";
        internal const string Version8_5 = "8.5";
        internal const string Version8_7 = "8.7";
        internal const string Version9_0 = "9.0";
    }
}
