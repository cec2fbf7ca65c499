/*
 * Computes a 16-bit CRC, bit-reflected, with polynomial 0x8408, initial value 0xFFFF and final
 * inversion. It returns the result with its two bytes swapped. Empty input returns 0 instead of a
 * computed value.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Utils
{
    internal class SensorUtils
    {
        public static ushort ComputeChecksum(byte[] data)
        {
            int checksum = 0xffff;

            int polynonial = 0x8408;
            if (data.Length == 0)
            {
                return 0;
            }
            foreach (var b in data)
            {
                // Each input byte is consumed least significant bit first, XORed against the
                // register's low bit.
                var b2 = 255 & b;
                for (int j = 0; j < 8; j++)
                {
                    if (((checksum & 1) ^ (b2 & 1)) != 0)
                    {
                        checksum = (checksum >> 1) ^ polynonial;
                    }
                    else
                    {
                        checksum >>= 1;
                    }
                    b2 >>= 1;
                }
            }

            checksum = ~checksum;
            // Swaps the bytes of the inverted register; a CRC of 0x1234 is returned as 0x3412, and
            // the mask drops the high bits the inversion set.
            checksum = ((checksum << 8) | ((checksum >> 8) & 0xff));
            return (ushort) (checksum & 0xffff);
        }
    }
}
