/*
 * Converts power-saving schedules in both directions between the sensor DTO and PowerSavingConfig.
 * Reading a DTO, a weekly list takes precedence over a daily one, each day keeps only its first
 * schedule entry, start times are parsed as hours and minutes, and durations are read as minutes.
 * Writing a DTO, only periods with a positive duration are emitted, weekly first, and the local
 * UTC offset is stamped as the time zone. A DTO with neither list converts to null, and a config
 * with no positive duration produces such a DTO.
 */
#region Using Directives

using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using AutoMapper;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Mapping.Converters
{
    internal class PowerSavingConfigurationConverter :
        ITypeConverter<DataTransferObjects.Sensor.PowerSavingConfigurationModel, PowerSavingConfig>,
        ITypeConverter<PowerSavingConfig, DataTransferObjects.Sensor.PowerSavingConfigurationModel>
    {
        #region Fields

        /// <summary>
        /// Custom TimeSpan pattern for hours and minutes; the colon is escaped because TimeSpan
        /// custom formats reject unescaped literal characters.
        /// </summary>
        private const String PowerSavingStartTimeFormat = "h\\:m";

        #endregion

        #region Class Methods

        public PowerSavingConfig Convert(DataTransferObjects.Sensor.PowerSavingConfigurationModel source,
            PowerSavingConfig destination, ResolutionContext context)
        {
            // Returning null rather than an empty config lets a DTO with no schedules stand for no
            // power saving; when both lists are present, weekly wins and daily is ignored.
            if ((source == null) || ((source.weekly == null) && (source.daily == null)))
            {
                return null;
            }

            if (source.weekly != null)
            {
                PowerSavingWeekConfig weekConfig = new PowerSavingWeekConfig();
                foreach (DataTransferObjects.Sensor.PowerSavingWeeklyScheduleModel weeklySchedule in source.weekly)
                {
                    // The DTO day number is cast straight to DayOfWeek, so 0 is Sunday and 6 is
                    // Saturday; a repeated day overwrites the earlier one, and an empty schedule
                    // list yields a zero period.
                    weekConfig[(DayOfWeek) weeklySchedule.day] =
                        GetPeriodFromDailySchedule(weeklySchedule.schedule.FirstOrDefault());
                }

                return new PowerSavingConfig(weekConfig);
            }

            return new PowerSavingConfig(GetPeriodFromDailySchedule(source.daily.FirstOrDefault()));
        }

        private static PowerSavingPeriod GetPeriodFromDailySchedule(
            DataTransferObjects.Sensor.PowerSavingDailyScheduleModel schedule)
        {
            // A missing schedule or start time gives midnight and a missing duration gives zero;
            // e.g. a duration of 90 becomes 1 hour 30 minutes.
            TimeSpan startTime = schedule?.startTime != null
                ? ParseUtils.ParseTime(schedule.startTime, PowerSavingStartTimeFormat)
                : TimeSpan.Zero;
            TimeSpan duration = TimeSpan.FromMinutes((double) (schedule?.duration ?? 0M));
            return new PowerSavingPeriod(startTime, duration);
        }

        public DataTransferObjects.Sensor.PowerSavingConfigurationModel Convert(PowerSavingConfig source,
            DataTransferObjects.Sensor.PowerSavingConfigurationModel destination, ResolutionContext context)
        {
            System.Collections.Generic.IList<DataTransferObjects.Sensor.PowerSavingWeeklyScheduleModel>
                weeklyConfigurations = null;
            System.Collections.Generic.IList<DataTransferObjects.Sensor.PowerSavingDailyScheduleModel>
                dayConfigurations = null;

            // Weekly output needs the weekly flag and at least one day with a positive duration;
            // otherwise the single day period is tried, and if that is zero too, both lists stay
            // null.
            if (source.IsWeeklyPowerSavingEnabled && source.WeekConfig.Any(p => p.Value.Duration > TimeSpan.Zero))
            {
                weeklyConfigurations = source.WeekConfig
                    .Where(p => p.Value.Duration > TimeSpan.Zero)
                    .Select(p => new DataTransferObjects.Sensor.PowerSavingWeeklyScheduleModel
                    {
                        day = (int) p.Key,
                        schedule =
                        new System.Collections.Generic.List
                            <DataTransferObjects.Sensor.PowerSavingDailyScheduleModel>
                        {
                            new DataTransferObjects.Sensor.PowerSavingDailyScheduleModel
                            {
                                startTime = p.Value.StartTime.ToHourAndMinutes(),
                                duration = (decimal) p.Value.Duration.TotalMinutes
                            },
                        }
                    })
                    .ToList();
            }
            else if (source.DayConfig.Duration > TimeSpan.Zero)
            {
                dayConfigurations =
                    new System.Collections.Generic.List<DataTransferObjects.Sensor.PowerSavingDailyScheduleModel>
                    {
                        new DataTransferObjects.Sensor.PowerSavingDailyScheduleModel
                        {
                            startTime = source.DayConfig.StartTime.ToHourAndMinutes(),
                            duration = (decimal) source.DayConfig.Duration.TotalMinutes
                        }
                    };
            }

            // Offset of this machine's time zone from UTC in seconds at conversion time, e.g. 7200
            // for UTC+2, so it shifts with daylight saving.
            return new DataTransferObjects.Sensor.PowerSavingConfigurationModel
            {
                timeZone = (int) TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds,
                weekly = weeklyConfigurations,
                daily = dayConfigurations
            };
        }

        #endregion
    }
}
