using System;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>Smart Sensor power saving configuration for a day.</para>
    /// </summary>
    public class SmartSensorPowerSavingDayConfig
    {
        /// <summary>
        /// Starts with an empty period list rather than null.
        /// </summary>
        public SmartSensorPowerSavingDayConfig(bool enablePowerSaving, bool isRepeating = true)
        {
            EnablePowerSaving = enablePowerSaving;
            TimePeriods = new List<SmartSensorPowerSavingPeriod>();
            IsRepeating = isRepeating;
        }

        /// <summary>
        /// The caller's list is stored as is, not copied. Later edits by the caller show up here,
        /// and a null list is kept as null.
        /// </summary>
        public SmartSensorPowerSavingDayConfig(IList<SmartSensorPowerSavingPeriod> timeperiods, bool enablePowerSaving, bool isRepeating = true)
            : this(enablePowerSaving, isRepeating)
        {
            TimePeriods = timeperiods;
        }

        /// <summary>
        /// Builds a single period. Its constructor validates the 15-minute grid and the
        /// start-before-end order.
        /// </summary>
        public SmartSensorPowerSavingDayConfig(TimeSpan startTime, TimeSpan endTime, bool enablePowerSaving, bool isRepeating = true)
            : this(enablePowerSaving, isRepeating)
        {
            TimePeriods = new List<SmartSensorPowerSavingPeriod>
            {
                new SmartSensorPowerSavingPeriod(startTime, endTime)
            };
        }

        /// <summary>
        /// Copies another day's configuration, with a list of its own.
        /// </summary>
        public SmartSensorPowerSavingDayConfig(SmartSensorPowerSavingDayConfig dayConfig)
            : this(new List<SmartSensorPowerSavingPeriod>(dayConfig.TimePeriods), dayConfig.EnablePowerSaving, dayConfig.IsRepeating)
        {
        }

        /// <summary>
        ///     <para>Gets the power saving time periods of the day.</para>
        /// </summary>
        public IList<SmartSensorPowerSavingPeriod> TimePeriods { get; }

        /// <summary>
        ///     <para>Gets a value indicating whether power saving is enabled.</para>
        /// </summary>
        public bool EnablePowerSaving { get; }

        /// <summary>
        ///     <para>Gets a value indicating whether the configuration is repeating.</para>
        /// </summary>
        public bool IsRepeating { get; }
    }
}
