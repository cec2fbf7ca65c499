/*
 * Reads texts written in the invariant culture into numbers, flags and times. Each Parse method
 * gives zero (false for ParseBoolean) when the text is null, empty or can't be read. Where a
 * TryParse form exists, the Parse form reuses it, and callers use it to tell a failure from a real
 * zero.
 */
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
            // NumberStyles.Float takes a sign, a decimal point and an exponent but no thousands
            // separator, so "1.5" gives 1.5 and "1,5" gives 0.
            return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : 0f;
        }

        public static double ParseDouble(string value)
        {
            return TryParseDouble(value, out var result) ? result : 0d;
        }

        public static bool TryParseDouble(string value, out double result)
        {
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }

        public static int ParseInt(this string value)
        {
            // NumberStyles.Integer takes no decimal point, so "12.0" gives 0, and so does a value
            // beyond int's range.
            return TryParseInt(value, out var result) ? result : 0;
        }

        public static bool TryParseInt(this string value, out int result)
        {
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        }

        public static long ParseLong(string value)
        {
            return TryParseLong(value, out var result) ? result : 0L;
        }

        public static bool TryParseLong(string value, out long result)
        {
            return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        }

        public static byte ParseByte(string value)
        {
            // Out of the byte range 0 to 255, e.g. "256" or "-1", the result is 0.
            return byte.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : (byte)0;
        }

        /// <summary>
        /// "True" or "False" in any case; anything else is false.
        /// </summary>
        public static bool ParseBoolean(string value)
        {
            return bool.TryParse(value, out var result) && result;
        }

        public static TimeSpan ParseTime(string value, string format)
        {
            // The text must match the format exactly: with format "hh\\:mm", "07:05" gives 7 h 5
            // min and "7:5" gives zero.
            return TimeSpan.TryParseExact(value, format, CultureInfo.InvariantCulture, out var result) ? result : TimeSpan.Zero;
        }
    }
}
