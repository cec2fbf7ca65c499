/*
 * Holds a power saving day configuration for each weekday, built by copying one day template into
 * all seven; each copy has its own period list, so adding a period to one day leaves the other
 * days and the template unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>Smart Sensor power saving configuration for a week.</para>
    /// </summary>
    public class SmartSensorPowerSavingWeekConfig
    {
        private readonly Dictionary<DayOfWeek, SmartSensorPowerSavingDayConfig> _dayConfigsDict;

        public SmartSensorPowerSavingWeekConfig(bool enablePowerSaving)
            : this(new SmartSensorPowerSavingDayConfig(enablePowerSaving, true))
        {
        }

        public SmartSensorPowerSavingWeekConfig(SmartSensorPowerSavingDayConfig dayConfig)
        {
            _dayConfigsDict = ToWeek(dayConfig);
        }

        /// <summary>
        ///     <para>Gets the power saving configuration of the given day.</para>
        /// </summary>
        public SmartSensorPowerSavingDayConfig this[DayOfWeek day]
        {
            get
            {
                SmartSensorPowerSavingDayConfig dayConfig;
                // A missing key leaves dayConfig null, so the indexer returns null instead of
                // throwing; with all seven days filled, that happens only for values outside
                // DayOfWeek, such as (DayOfWeek)7.
                _dayConfigsDict.TryGetValue(day, out dayConfig);
                return dayConfig;
            }
        }

        private static Dictionary<DayOfWeek, SmartSensorPowerSavingDayConfig> ToWeek(SmartSensorPowerSavingDayConfig dayConfig)
            => Enum.GetValues(typeof(DayOfWeek))
                .Cast<DayOfWeek>()
                .ToDictionary(dayOfWeek => dayOfWeek, dayOfWeek => new SmartSensorPowerSavingDayConfig(dayConfig));
    }
}
