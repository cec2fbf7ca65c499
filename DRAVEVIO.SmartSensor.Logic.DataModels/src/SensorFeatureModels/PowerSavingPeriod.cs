/*
 * A power saving window given by a start hour and a duration in whole hours. Values are stored
 * through ObservableDictionary, so changes raise PropertyChanged. Every value set is validated:
 * minutes and seconds are dropped, and out-of-range values become zero.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using System;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels
{
    public class PowerSavingPeriod : ObservableDictionary
    {
        /// <summary>
        /// The defaults give 21:00 for 9 hours.
        /// </summary>
        public static readonly TimeSpan DefaultStartTime = new TimeSpan(21, 0, 0);

        public static readonly TimeSpan DefaultDuration = TimeSpan.FromHours(9);

        public PowerSavingPeriod(TimeSpan startTime, TimeSpan duration)
        {
            StartTime = ToValidatedStartTime(startTime);
            Duration = ToValidatedDuration(duration);
        }

        public PowerSavingPeriod(PowerSavingPeriod period)
        {
            StartTime = period.StartTime;
            Duration = period.Duration;
        }

        /// <summary>
        /// With nothing set, Get returns the default, so StartTime and Duration are TimeSpan.Zero.
        /// </summary>
        public PowerSavingPeriod()
        {
        }

        public TimeSpan StartTime
        {
            get
            {
                return this.Get<TimeSpan>();
            }
            set
            {
                this.Set(ToValidatedStartTime(value));
            }
        }

        public TimeSpan Duration
        {
            get
            {
                return this.Get<TimeSpan>();
            }
            set
            {
                this.Set(ToValidatedDuration(value));
            }
        }

        public TimeSpan EndTime
        {
            get
            {
                // Not wrapped at midnight: with the defaults this is 21 h + 9 h = 1.06:00:00,
                // which is thirty hours.
                return StartTime + Duration;
            }
        }

        public static PowerSavingPeriod Default
        {
            get
            {
                return new PowerSavingPeriod(DefaultStartTime, DefaultDuration);
            }
        }

        private TimeSpan ToValidatedStartTime(TimeSpan startTime)
        {
            if (startTime.TotalHours >= 0 && startTime.TotalHours < 24)
            {
                // Truncates to the whole hour, so 7:45 becomes 7:00; a negative time, or 24 hours
                // or more, gives 0:00.
                return TimeSpan.FromHours((int)startTime.TotalHours);
            }
            else
            {
                return TimeSpan.Zero;
            }
        }

        private TimeSpan ToValidatedDuration(TimeSpan duration)
        {
            // Unlike the start, exactly 24 hours is kept here; 25 hours becomes zero.
            if (duration.TotalHours >= 0 && duration.TotalHours <= 24)
            {
                return TimeSpan.FromHours((int)duration.TotalHours);
            }
            else
            {
                return TimeSpan.Zero;
            }
        }
    }
}
