/*
 * Converts the app's power-saving configuration into the SmartSensor SDK's weekly structure, in
 * one direction only. One period per day comes either from the per-weekday settings or from a
 * single daily setting repeated for every DayOfWeek. Any period that runs past midnight is split
 * across that day and the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using SmartSensorPowerSavingConfig = DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models.SmartSensorPowerSavingConfig;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    class PowerSavingConfigMapperSmartSensor : IPowerSavingConfigMapper<SmartSensorPowerSavingConfig>
    {
        static readonly TimeSpan _oneDay = TimeSpan.FromDays(1);

        /// <summary>
        /// The reverse mapping is not supported and always throws NotSupportedException.
        /// </summary>
        public PowerSavingConfig Map(SmartSensorPowerSavingConfig sensorData)
        {
            throw new NotSupportedException();
        }

        public SmartSensorPowerSavingConfig Map(PowerSavingConfig config)
        {
            // A null config maps to null rather than to a disabled schedule.
            if (config == null) return null;
            var weekConfig = new SmartSensorPowerSavingWeekConfig(config.IsEnabled);
            foreach (var dayConfig in GetWeeklyPowerSavingPeriod(config))
            {
                var smartsensorDayOfWeek = dayConfig.Key;
                var startTime = dayConfig.Value.StartTime;
                var endTime = dayConfig.Value.EndTime;
                // An end of exactly 24 hours still fits in one day. Example: start 22:00 with end
                // 1.02:00 becomes 22:00 to 24:00 on that day and 00:00 to 02:00 on the next day.
                if (endTime <= _oneDay)
                    weekConfig[smartsensorDayOfWeek].TimePeriods.Add(NewPeriod(startTime, endTime));
                else
                {
                    endTime -= _oneDay;
                    weekConfig[smartsensorDayOfWeek].TimePeriods.Add(NewPeriod(startTime, _oneDay));
                    weekConfig[smartsensorDayOfWeek.NextDay()].TimePeriods.Add(NewPeriod(TimeSpan.Zero, endTime));
                }
            }

            return new SmartSensorPowerSavingConfig(weekConfig);
        }

        IDictionary<DayOfWeek, PowerSavingPeriod> GetWeeklyPowerSavingPeriod(PowerSavingConfig config)
        {
            // When weekly mode is off, each DayOfWeek gets a period built from the daily StartTime
            // and Duration.
            if (config.IsWeeklyPowerSavingEnabled) return config.WeekConfig;
            return Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToDictionary(
                dayOfWeek => dayOfWeek,
                dayOfWeek => new PowerSavingPeriod(config.DayConfig.StartTime, config.DayConfig.Duration));

        }

        SmartSensorPowerSavingPeriod NewPeriod(TimeSpan start, TimeSpan end)
        {
            return new SmartSensorPowerSavingPeriod(start, end);
        }
    }
}
