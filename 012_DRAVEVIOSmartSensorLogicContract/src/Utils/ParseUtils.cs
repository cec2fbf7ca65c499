using System;
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Utils
{
    /// <summary>
    /// Reads numbers and times written in the invariant culture; what can't be read gives zero.
    /// </summary>
    public static class ParseUtils
    {
        public static float ParseFloat(string value)
        {
            return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : 0f;
        }

        public static TimeSpan ParseTime(string value, string format)
        {
            return TimeSpan.TryParseExact(value, format, CultureInfo.InvariantCulture, out var result) ? result : TimeSpan.Zero;
        }
    }
}
