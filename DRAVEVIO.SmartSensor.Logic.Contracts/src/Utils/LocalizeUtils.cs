using System;
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Utils
{
    /// <summary>
    /// Numbers and dates shown in the phone's culture; stored values use the invariant culture.
    /// </summary>
    public static class LocalizeUtils
    {
        public static string LocalDecimalSeparator => CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        public static string ToString(double value, string format = null)
        {
            return value.ToString(format, CultureInfo.CurrentCulture);
        }

        public static string ToString(DateTime date)
        {
            return date.ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A number stored in the invariant culture as the phone writes it; other texts stay as
        /// they are.
        /// </summary>
        public static string ToLocalDecimalString(string value)
        {
            return ParseUtils.TryParseDouble(value, out var number) ? ToString(number) : value;
        }
    }
}
