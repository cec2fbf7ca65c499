/*
 * Holds a power saving schedule either as one daily period or as periods per weekday.
 * WeeklySchedule turns either form into a full weekly dictionary, and a non-empty WeekConfig takes
 * precedence over DayConfig. IsEnabled is not read by WeeklySchedule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels
{
    public class PowerSavingConfig
    {
        public PowerSavingConfig(PowerSavingPeriod period)
        {
            DayConfig = period;
        }

        public PowerSavingConfig(PowerSavingWeekConfig weekConfig)
        {
            WeekConfig = weekConfig;
        }

        public PowerSavingConfig()
        {
        }

        public bool IsEnabled { get; set; }

        public PowerSavingPeriod DayConfig { get; set; }

        public PowerSavingWeekConfig WeekConfig { get; set; }

        public bool IsWeeklyPowerSavingEnabled
        {
            get
            {
                // A null or empty WeekConfig counts as not enabled.
                return WeekConfig?.Any() ?? false;
            }
        }

        public PowerSavingWeekConfig WeeklySchedule
        {
            get
            {
                var weeklySchedule = new PowerSavingWeekConfig();

                if (IsWeeklyPowerSavingEnabled)
                {
                    // Only days with a positive duration are taken, and the same period objects
                    // are reused rather than copied.
                    WeekConfig.Where(p => p.Value.Duration > TimeSpan.Zero).ForEach(p => weeklySchedule[p.Key] = p.Value);
                }
                else
                {

                    // Each of the seven days gets its own copy of DayConfig; a null DayConfig
                    // makes the copy constructor throw here.
                    Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ForEach(dayOfWeek => weeklySchedule[dayOfWeek] = new PowerSavingPeriod(DayConfig));
                }

                return weeklySchedule;
            }
        }
    }

    public class PowerSavingWeekConfig : Dictionary<DayOfWeek, PowerSavingPeriod>
    {
    }
}
