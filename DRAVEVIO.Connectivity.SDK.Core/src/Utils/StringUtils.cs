/*
 * String helpers for comparing identifiers and for converting between strings, hex text and
 * fixed-size byte buffers.
 */
using System;
using System.Text;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal static class StringUtils
    {
        internal static bool AreEqualIgnoreDashAndCaps(string first, string second)
        {
            // Compares after removing dashes and upper-casing, so "ab-cd" equals "ABCD".
            return CutDash(first).ToUpper() == CutDash(second).ToUpper();
        }

        internal static string CutDash(string value)
        {
            return value?.Replace("-", "");
        }

        internal static string ToSanitizedString(this byte[] source)
        {
            return SubstringToNull(ToString(source));
        }

        internal static string ToString(byte[] source)
        {
            return Encoding.UTF8.GetString(source, 0, source.Length);
        }

        internal static string SubstringToNull(string source)
        {
            if (source != null)
            {
                int index = source.IndexOf('\0');
                // Cuts at the first NUL, so AB followed by two NUL characters becomes AB; a NUL at
                // index 0 leaves the string unchanged.
                if (index > 0 && index < source.Length)
                {
                    return source.Substring(0, index);
                }
            }
            return source;
        }

        internal static Version ToVersion(this string versionNumber)
        {
            return new Version(versionNumber);
        }

        internal static string InsertHyphen(string source)
        {
            // Inserts a hyphen before the last four characters, so ABC12345 becomes ABC1-2345.
            // Strings of four or fewer characters, and strings that already contain a hyphen, pass
            // through unchanged.
            if (source?.Length > 4 && source.Contains("-") == false)
            {
                return source.Insert(source.Length - 4, "-");
            }
            return source;
        }

        internal static byte[] HexStringToByteArray(string hex)
        {
            try
            {
                int numChars = hex.Length;
                byte[] bytes = new byte[numChars / 2];
                for (int i = 0; i < numChars; i += 2)
                {
                    // Reads two hex digits per byte, so 0A1F gives {0x0A, 0x1F}. Odd length,
                    // invalid digits or null input land in the catch and yield null.
                    bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
                }
                return bytes;
            }
            catch
            {
                return null;
            }
        }

        internal static byte[] HexStringToByteArray(string hex, int length)
        {
            try
            {
                var bytes = HexStringToByteArray(hex);
                byte[] byteArray = new byte[length];
                // Pads with zeros or truncates to the given length, so 0A1F with length 3 gives
                // {0x0A, 0x1F, 0x00}; unparsable input yields null.
                Array.Copy(bytes, 0, byteArray, 0, Math.Min(bytes.Length, length));
                return byteArray;
            }
            catch
            {
                return null;
            }
        }

        internal static byte[] StringToBytes(string str, int length, string defaultValue = "-")
        {
            if (String.IsNullOrEmpty(str))
            {
                str = defaultValue;
            }
            byte[] strBytes = new byte[length];
            var valueBytes = System.Text.Encoding.UTF8.GetBytes(str);
            // Truncation counts bytes, not characters, and the rest of the buffer stays zero.
            Array.Copy(valueBytes, 0, strBytes, 0, Math.Min(valueBytes.Length, length));

            return strBytes;
        }
    }
}
