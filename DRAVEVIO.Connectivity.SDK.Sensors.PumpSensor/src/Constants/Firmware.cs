/*
 * Firmware version strings that SensorParameters parses with Version.Parse to choose
 * version-dependent sizes.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Constants
{
    internal class Firmware
    {
        internal const string Version1_5 = "1.5";
        internal const string Version2_0 = "2.0";
        internal const string Version2_1 = "2.1";
        internal const string Version2_4 = "2.4";
    }
}
