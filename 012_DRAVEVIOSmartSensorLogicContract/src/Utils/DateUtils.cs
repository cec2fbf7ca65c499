using System;
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Utils
{
    /// <summary>
    /// Helpers over dates and times.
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
    }
}
