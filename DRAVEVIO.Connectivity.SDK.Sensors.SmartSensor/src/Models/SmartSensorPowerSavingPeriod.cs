using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>Smart Sensor power saving time period.</para>
    /// </summary>
    public class SmartSensorPowerSavingPeriod
    {
        /// <summary>
        /// A period must lie on a 15-minute grid with start no later than end. Equal times are
        /// accepted.
        /// </summary>
        public SmartSensorPowerSavingPeriod(TimeSpan startTime, TimeSpan endTime)
        {
            if (startTime > endTime)
                throw new ArgumentException("startTime cannot be later than endTime");

            // For example, 08:15 passes (495 % 15 == 0), while 08:10 throws.
            if (startTime.TotalMinutes % 15 != 0)
                throw new ArgumentException("startTime must be multiples of 15 minutes");

            if (endTime.TotalMinutes % 15 != 0)
                throw new ArgumentException("endTime must be multiples of 15 minutes");

            StartTime = startTime;
            EndTime = endTime;
        }

        /// <summary>
        ///     <para>Gets the start time of the period.</para>
        /// </summary>
        public TimeSpan StartTime { get; }

        /// <summary>
        ///     <para>Gets the end time of the period.</para>
        /// </summary>
        public TimeSpan EndTime { get; }
    }
}
