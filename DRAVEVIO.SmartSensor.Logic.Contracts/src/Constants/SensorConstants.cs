/*
 * Fixed values shared by sensor logic: a passkey, two range thresholds, and battery levels given
 * both as voltages and as percentages.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Constants
{
    public static class SensorConstants
    {
        public const string DefaultPasskey = "0000";
        public const int RangeCloseThreshold = -70;
        public const int RangeMediumThreshold = -90;

        /// <summary>
        /// Voltage levels descend 3.0, 2.75, 2.6, in the same order as the percentage levels 100,
        /// 50, 15 below.
        /// </summary>
        public const double BatteryFull = 3.0;
        public const double BatteryFullThreshold = 2.75;
        public const double BatteryHalfThreshold = 2.6;

        public const double BatteryPercentageFull = 100.0;
        public const double BatteryPercentageFullThreshold = 50.0;
        public const double BatteryPercentageHalfThreshold = 15.0;
    }
}
