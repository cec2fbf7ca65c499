// Stand-in for Plugin.BLE: the CRC the simulated sensors put on their records, CRC-16/X-25 sent
// high byte first.
namespace Plugin.BLE.Simulation
{
    internal static class Crc16
    {
        public static ushort Compute(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (var i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0x8408) : (ushort)(crc >> 1);
                }
            }

            return (ushort)~crc;
        }

        /// <summary>
        /// Writes the CRC of the first count bytes into the two bytes that follow them.
        /// </summary>
        public static void Append(byte[] record, int count)
        {
            var crc = Compute(record, count);
            record[count] = (byte)(crc >> 8);
            record[count + 1] = (byte)crc;
        }

        public static bool Matches(byte[] record, int count)
        {
            var crc = Compute(record, count);
            return record[count] == (byte)(crc >> 8) && record[count + 1] == (byte)crc;
        }
    }
}
