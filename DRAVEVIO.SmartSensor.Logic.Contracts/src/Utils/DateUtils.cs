using System;
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Utils
{
    /// <summary>
    /// Helpers over dates and times. Epoch values count seconds (or milliseconds) since
    /// 1970-01-01 UTC; an epoch text that can't be read is shown as it is.
    /// </summary>
    public static class DateUtils
    {
        /// <summary>
        /// A time of day as hours and minutes, e.g. "07:05".
        /// </summary>
        public static string ToHourAndMinutes(this TimeSpan time)
        {
            return time.ToString("hh\\:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A time of day in the phone's short time format.
        /// </summary>
        public static string ToHourAndMinutesForUI(TimeSpan time)
        {
            return new DateTime(time.Ticks).ToString("t", CultureInfo.CurrentCulture);
        }

        public static long GetUtcEpochSecondsNow()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public static long GetUtcEpochMillisNow()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// A time before 1970 gives 0.
        /// </summary>
        public static int GetUtcEpochSecondsFrom(DateTime dateTime)
        {
            return (int)Math.Max(0, new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeSeconds());
        }

        /// <summary>
        /// The UTC time of an epoch in seconds.
        /// </summary>
        public static DateTime ToEpochDateTimeFrom(long epochSeconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(epochSeconds).UtcDateTime;
        }

        /// <summary>
        /// Whole days from the time to now.
        /// </summary>
        public static int DateDiffFromNowInDays(DateTime dateTime)
        {
            return (DateTime.UtcNow - dateTime.ToUniversalTime()).Days;
        }

        public static string GetIso8601(DateTime dateTime)
        {
            return dateTime.ToString("s", CultureInfo.InvariantCulture);
        }

        public static DateTime FromIso8601(string value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        /// <summary>
        /// An epoch in seconds, written as text, as the phone's local date and time.
        /// </summary>
        public static string EpochDateTimeToString(string epochSeconds)
        {
            return long.TryParse(epochSeconds, NumberStyles.Integer, CultureInfo.InvariantCulture, out var seconds)
                ? ToEpochDateTimeFrom(seconds).ToLocalTime().ToString("g", CultureInfo.CurrentCulture)
                : epochSeconds;
        }

        /// <summary>
        /// An ISO 8601 date and time as the phone's short date.
        /// </summary>
        public static string DateTimeStringToDateString(string value)
        {
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dateTime)
                ? dateTime.ToString("d", CultureInfo.CurrentCulture)
                : value;
        }

        /// <summary>
        /// A date and time shown on the dashboard (ISO 8601 or the phone's format) as the phone's
        /// short date.
        /// </summary>
        public static string DisplayDateTimeStringToDateString(string value)
        {
            return DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out var dateTime)
                ? dateTime.ToString("d", CultureInfo.CurrentCulture)
                : DateTimeStringToDateString(value);
        }

        /// <summary>
        /// The date in the phone's short date format.
        /// </summary>
        public static string ToStringCultureSafe(this DateTime dateTime)
        {
            return dateTime.ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A duration as hours and minutes, e.g. "1 h 30 min" or "15 min".
        /// </summary>
        public static string TimeSpanToReadableFormat(this TimeSpan time)
        {
            var hours = (int)time.TotalHours;
            return hours > 0
                ? (time.Minutes > 0 ? $"{hours} h {time.Minutes} min" : $"{hours} h")
                : $"{time.Minutes} min";
        }

        /// <summary>
        /// The time passed since the given time in its largest unit, e.g. "3 d", "5 h" or "12 min".
        /// </summary>
        public static string ElapsedTimeToMinimalFormat(this DateTime dateTime)
        {
            var elapsed = DateTime.UtcNow - dateTime.ToUniversalTime();
            return elapsed.TotalDays >= 1 ? $"{elapsed.Days} d"
                : elapsed.TotalHours >= 1 ? $"{elapsed.Hours} h"
                : $"{Math.Max(0, elapsed.Minutes)} min";
        }

        public static DayOfWeek NextDay(this DayOfWeek day)
        {
            return (DayOfWeek)(((int)day + 1) % 7);
        }
    }
}
