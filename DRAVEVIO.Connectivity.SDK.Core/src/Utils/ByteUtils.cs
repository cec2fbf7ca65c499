/*
 * Bit-field and byte-order helpers for packet data. The bit methods read or write a single bit or
 * a run of bits in a byte or int. They validate the position and length first and throw
 * ArgumentOutOfRangeException when the run falls outside the type. The byte-order methods use
 * BitConverter, which follows the host's order, and reverse the bytes only when the host order
 * differs from the requested one. So on a little-endian host the ToLittleEndian overloads return
 * their input.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    using System;
    using System.IO;
    using System.Linq;

    public static class ByteUtils
    {
        const int ByteBitCount = 8;
        const int IntBitCount = 32;

        public static Boolean GetBit(this Byte b, int bitNumber)
        {
            return b.GetBitValue(bitNumber) == 1 ? true : false;
        }

        public static Byte GetBitValue(this Byte b, int bitNumber)
        {
            ValidateIndexAndLengthValues(ByteBitCount, bitNumber);
            // Shifts the wanted bit down to position 0 and masks it; for example, bit 2 of 0b0100
            // yields 1.
            return (Byte)((b >> bitNumber) & 1);
        }

        public static Byte GetBitsValue(this Byte b, int startBitNumber, int length)
        {
            ValidateIndexAndLengthValues(ByteBitCount, startBitNumber, length);
            // The mask has the low length bits set. For example, 0xB4 with start 2 and length 3:
            // 0xB4 >> 2 is 45 (0b101101), and masking with 7 gives 5.
            var mask = (Byte)GetMaxValue(length);
            return (Byte)((b >> startBitNumber) & mask);
        }

        public static void SetBitValue(ref this Byte b, int bitNumber, Boolean value)
        {
            ValidateIndexAndLengthValues(ByteBitCount, bitNumber);
            if (value)
            {
                b = (Byte)(b | (Byte)(1 << bitNumber));
            }
            else
            {
                b = (Byte)(b & (Byte)~(1 << bitNumber));
            }
        }

        public static void SetBitsValue(ref this Byte b, int startBitNumber, int length, Byte value)
        {
            ValidateIndexAndLengthValues(ByteBitCount, startBitNumber, length);
            var mask = (Byte)GetMaxValue(length);
            // A value wider than the field throws instead of spilling into neighbouring bits.
            ValidateValue(value, mask);

            // Clears the field, then ORs the value in. For example, 0xFF with start 4, length 2
            // and value 1: 0xFF & 0xCF = 0xCF, then | 0x10 = 0xDF.
            b = (Byte)(b & (Byte)~(mask << startBitNumber));
            b = (Byte)(b | (value << startBitNumber));
        }

        public static void SetBitValue(ref this int number, int bitNumber, Boolean value)
        {
            ValidateIndexAndLengthValues(IntBitCount, bitNumber);
            if (value)
            {
                number = number | (1 << bitNumber);
            }
            else
            {
                number = number & ~(1 << bitNumber);
            }
        }

        public static void SetBitsValue(ref this int number, int startBitNumber, int length, int value)
        {
            ValidateIndexAndLengthValues(IntBitCount, startBitNumber, length);
            var mask = GetMaxValue(length);
            ValidateValue(value, mask);

            // Same clear-then-set steps as the byte overload, over 32 bits.
            number = number & ~(mask << startBitNumber);
            number = number | (value << startBitNumber);
        }

        internal static Int16 ToLittleEndian(this Int16 value)
        {
            return BitConverter.IsLittleEndian ? value : BitConverter.ToInt16(BitConverter.GetBytes(value).GetReversedBytes(), 0);
        }

        /// <summary>
        /// A single byte has no byte order; the value is returned unchanged.
        /// </summary>
        internal static SByte ToLittleEndian(this SByte value)
        {
            return value;
        }

        internal static UInt16 ToLittleEndian(this UInt16 value)
        {
            return BitConverter.IsLittleEndian ? value : BitConverter.ToUInt16(BitConverter.GetBytes(value).GetReversedBytes(), 0);
        }

        internal static Single ToLittleEndian(this Single value)
        {
            // NaN and infinities are replaced by 0 before any byte reordering.
            if (Single.IsNaN(value) || Single.IsInfinity(value))
                return 0;
            return BitConverter.IsLittleEndian ? value: BitConverter.ToSingle(BitConverter.GetBytes(value).GetReversedBytes(), 0);
        }

        internal static Int32 ToLittleEndian(this Int32 value)
        {
            return BitConverter.IsLittleEndian ? value : BitConverter.ToInt32(BitConverter.GetBytes(value).GetReversedBytes(), 0);
        }

        internal static UInt32 ToLittleEndian(this UInt32 value)
        {
            return BitConverter.IsLittleEndian ? value : BitConverter.ToUInt32(BitConverter.GetBytes(value).GetReversedBytes(), 0);
        }

        internal static UInt64 ToLittleEndian(this UInt64 value)
        {
            return BitConverter.IsLittleEndian ? value : BitConverter.ToUInt64(BitConverter.GetBytes(value).GetReversedBytes(), 0);
        }

        internal static Int32 ToLittleEndian(this Byte[] bytes)
        {
            // Reads the first four bytes as a little-endian int on any host; for example, {0x01,
            // 0, 0, 0} gives 1.
            return BitConverter.ToInt32(bytes.GetReversedOrSame(!BitConverter.IsLittleEndian), 0);
        }

        internal static Int32 ToBigEndian(this Int32 value)
        {
            // On a little-endian host the bytes are swapped, so 1 (0x00000001) becomes 0x01000000.
            return BitConverter.IsLittleEndian ? BitConverter.ToInt32(BitConverter.GetBytes(value).GetReversedBytes(), 0) : value;
        }

        internal static byte[] GetReversedBytes(this byte[] source)
        {
            // Works on a copy, so the caller's array is left unchanged.
            var sourceBytes = source.ToArray();
            Array.Reverse(sourceBytes);
            return sourceBytes;
        }

        internal static short ToShort(this byte[] bytes)
        {
            // Fewer than 2 bytes gives 0, and extra bytes are ignored; {0x34, 0x12} reads as
            // 0x1234 on either host order.
            return (bytes == null || bytes.Length < 2) ? (short)0 : BitConverter.ToInt16(bytes, 0).ToLittleEndian();
        }

        internal static ushort ToUShort(this byte[] bytes)
        {
            return (bytes == null || bytes.Length < 2) ? (ushort)0 : BitConverter.ToUInt16(bytes, 0).ToLittleEndian();
        }

        internal static uint ToUInt32(this byte[] bytes)
        {
            // Unlike ToShort, the length must be exactly 4; any other length gives 0.
            return (bytes == null || bytes.Length != 4) ? 0u : BitConverter.ToUInt32(bytes, 0).ToLittleEndian();
        }

        internal static byte[] ByteArrayAppend(this byte[] firstArray, byte[] secondArray)
        {
            using (var memoryStream = new MemoryStream())
            {
                // Concatenates into a new array; for example, {1,2} and {3} give {1,2,3}.
                memoryStream.Write(firstArray, 0, firstArray.Length);
                memoryStream.Write(secondArray, 0, secondArray.Length);
                return memoryStream.ToArray();
            }
        }

        private static byte[] GetReversedOrSame(this byte[] source, bool reverse)
        {
            return reverse ? source.GetReversedBytes() : source;
        }

        private static int GetMaxValue(int length)
        {
            // Returns an all-ones mask of the given width; for example, length 3 gives 7.
            return (int)(Math.Pow(2, length) - 1);
        }

        private static void ValidateIndexAndLengthValues(int expectedSize, int requestedBitNumber, int requestedLength = 1)
        {
            // Valid bits run from 0 to expectedSize - 1, and the run must end inside the type; for
            // a byte, start 6 with length 3 throws because 9 > 8.
            if (requestedBitNumber < 0 || requestedBitNumber > expectedSize - 1)
            {
                throw new ArgumentOutOfRangeException("requestedBitNumber");
            }

            if (requestedLength <= 0 || requestedLength + requestedBitNumber > expectedSize)
            {
                throw new ArgumentOutOfRangeException(String.Format("Length must be > 0 and length + bitNumber <= {0}", expectedSize));
            }
        }

        private static void ValidateValue(int value, int maxValue)
        {
            if (value > maxValue)
            {
                throw new ArgumentOutOfRangeException(String.Format("Value {0} can not be greater than Max value {1}",
                    value, maxValue));
            }
        }
    }
}
