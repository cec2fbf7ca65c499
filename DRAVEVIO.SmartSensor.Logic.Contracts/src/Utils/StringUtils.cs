using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Utils
{
    /// <summary>
    /// Helpers over texts.
    /// </summary>
    public static class StringUtils
    {
        private static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// Sensor names compare equal with or without their dash, e.g. "S1234-ABCD" and "s1234abcd".
        /// </summary>
        public static bool AreEqualIgnoreDashAndCaps(this string first, string second)
        {
            return string.Equals(first?.Replace("-", ""), second?.Replace("-", ""), StringComparison.OrdinalIgnoreCase);
        }

        public static bool ContainsIgnoreCase(this string value, string part)
        {
            return value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool IsValidEmail(this string value)
        {
            return value != null && EmailRegex.IsMatch(value);
        }

        /// <summary>
        /// A measured value as the cloud service takes it: invariant culture, never in scientific
        /// notation.
        /// </summary>
        public static string FormatDecimalsNoScientific(double value)
        {
            return value.ToString("0.###############", CultureInfo.InvariantCulture);
        }

        public static string FormatDecimalsNoScientific(float value)
        {
            return value.ToString("0.#######", CultureInfo.InvariantCulture);
        }

        public static string FormatDecimalsNoScientific(long value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A flag as the cloud service takes it: "1" or "0".
        /// </summary>
        public static string GetNumberAnalogueFromBool(this bool value)
        {
            return value ? "1" : "0";
        }
    }
}
