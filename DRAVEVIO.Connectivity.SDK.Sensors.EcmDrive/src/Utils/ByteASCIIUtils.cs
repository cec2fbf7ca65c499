using System;
using System.Linq;
using System.Text;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils
{
    /// <summary>
    /// Utility class for Byte to ASCII conversion
    /// </summary>
    internal static class ByteASCIIUtils
    {
        /// <summary>
        /// Every numeric field on the wire is hex digits sent as ASCII characters, so all parsing
        /// and formatting here uses radix 16.
        /// </summary>
        private const int Base = 16;

        /// <summary>
        /// Convert ASCII-Hex bytes into byte
        /// </summary>
        /// <param name="asciiBytes">Bytes in ASCII encoding</param>
        /// <returns>Byte</returns>
        internal static byte AsciiToByte(this byte[] asciiBytes)
        {
            // Two ASCII digits give 0-255; more digits than fit, or a non-hex character, makes
            // Convert throw OverflowException or FormatException.
            return Convert.ToByte(ToAsciiString(asciiBytes), Base);
        }
        
        /// <summary>
        /// Convert ASCII-Hex bytes into SByte
        /// </summary>
        /// <param name="asciiBytes">Bytes in ASCII encoding</param>
        /// <returns>SByte</returns>
        internal static sbyte AsciiToSByte(this byte[] asciiBytes)
        {
            // Convert.ToSByte with radix 16 reads the digits as two's complement, so "FF" gives -1
            // rather than failing; signed temperatures depend on this.
            return Convert.ToSByte(ToAsciiString(asciiBytes), Base);
        }

        /// <summary>
        /// Convert ASCII-Hex bytes into Int16
        /// </summary>
        /// <param name="asciiBytes">Bytes in ASCII encoding</param>
        /// <returns>Int16</returns>
        internal static int AsciiToInt16(this byte[] asciiBytes)
        {
            // Four hex digits are read as two's complement, so "FFFF" gives -1; the result widens
            // to int for callers.
            return Convert.ToInt16(ToAsciiString(asciiBytes), Base);
        }

        /// <summary>
        /// Convert ASCII-Hex bytes into Int32
        /// </summary>
        /// <param name="asciiBytes">Bytes in ASCII encoding</param>
        /// <returns>Int32</returns>
        internal static int AsciiToInt32(this byte[] asciiBytes)
        {
            return Convert.ToInt32(ToAsciiString(asciiBytes), Base);
        }
        
        /// <summary>
        /// Convert ASCII-Hex bytes into UInt32
        /// </summary>
        /// <param name="asciiBytes">Bytes in ASCII encoding</param>
        /// <returns>UInt32</returns>
        internal static uint AsciiToUInt32(this byte[] asciiBytes)
        {
            // Eight hex digits cover the full unsigned range, so a timestamp at or above
            // 0x80000000 stays positive.
            return Convert.ToUInt32(ToAsciiString(asciiBytes), Base);
        }

        /// <summary>
        /// Convert Int32 into ASCII-Hex encoded bytes
        /// </summary>
        /// <param name="integer">Int value</param>
        /// <param name="requestedLength">Requested length for the bytes</param>
        /// <returns>ASCII encoded bytes</returns>
        internal static byte[] ToAsciiBytes(this int integer, int requestedLength)
        {
            // "X2" sets a minimum of two uppercase digits, not a fixed width; GetStringWithLength
            // then pads or rejects the value.
            var str = integer.ToString("X2");
            // Hex digits are single-byte in UTF-8, so each output byte equals the ASCII character.
            return Encoding.UTF8.GetBytes(GetStringWithLength(str, requestedLength));
        }

        /// <summary>
        /// Convert UInt32 into ASCII-Hex encoded bytes
        /// </summary>
        /// <param name="integer">UInt value</param>
        /// <param name="requestedLength">Requested length for the bytes</param>
        /// <returns>ASCII encoded bytes</returns>
        internal static byte[] ToAsciiBytes(this uint integer, int requestedLength)
        {
            var str = integer.ToString("X2");
            return Encoding.UTF8.GetBytes(GetStringWithLength(str, requestedLength));
        }
        
        /// <summary>
        /// Decimal, not hex: 7 with length 3 gives "007". This pads serial-number parts to a fixed
        /// width.
        /// </summary>
        internal static string ToStringWithLength(this int integer, int requestedLength)
        {
            return GetStringWithLength(integer.ToString(), requestedLength);
        }

        /// <summary>
        /// Shorter values are left-padded with zeros and longer ones throw, so every field always
        /// gets its exact width. For example 0x1A with width 4 gives "001A".
        /// </summary>
        private static string GetStringWithLength(string str, int requestedLength)
        {
            // A negative int in hex is eight digits ("FFFFFFFF"), so negative input with a short
            // width always throws here.
            if (str.Length > requestedLength)
            {
                throw new ArgumentException($"Data ({str}) is longer then expected length ({requestedLength})");
            }

            if (str.Length < requestedLength)
            {
                str = GetZeros(requestedLength - str.Length) + str;
            }

            return str;
        }

        private static string GetZeros(int length)
        {
            var result = "";
            for (var i = 0; i < length; i++)
            {
                result += "0";
            }

            return result;
        }

        private static string ToAsciiString(byte[] data)
        {
            // Each byte becomes one char, which holds only for single-byte ASCII input.
            return new string((data.Select(p => (char)p).ToArray()));
        }
    }
}
