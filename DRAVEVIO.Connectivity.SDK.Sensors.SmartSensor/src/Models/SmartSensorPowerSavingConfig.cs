using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>Smart Sensor power saving configuration.</para>
    /// </summary>
    public class SmartSensorPowerSavingConfig
    {
        /// <summary>
        /// Shortcut that applies the same single start-to-end window to every day of the week.
        /// </summary>
        public SmartSensorPowerSavingConfig(TimeSpan startTime, TimeSpan endTime, bool enablePowerSaving, bool isRepeating = true)
        {
            var dayConfig = new SmartSensorPowerSavingDayConfig(startTime, endTime, enablePowerSaving, isRepeating);
            WeekConfig = new SmartSensorPowerSavingWeekConfig(dayConfig);
        }

        /// <summary>
        /// The week config is stored as given. A null argument is not rejected here.
        /// </summary>
        public SmartSensorPowerSavingConfig(SmartSensorPowerSavingWeekConfig weekConfig)
        {
            WeekConfig = weekConfig;
        }

        /// <summary>
        ///     <para>Gets the power saving configuration of each day of the week.</para>
        /// </summary>
        public SmartSensorPowerSavingWeekConfig WeekConfig { get; }
    }
}
