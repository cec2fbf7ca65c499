// Stand-in for Plugin.BLE: the pump profile of a simulated CoMo sensor, on a running pump. Its
// trends, 54-byte records, are computed from each record's time.
using System;
using System.IO;

namespace Plugin.BLE.Simulation
{
    internal class SimulatedCoMoPump : CoMoProfile
    {
        private const int TrendSize = 54;

        public override byte ModelId => 2;

        public override int NameplateSize => 61;

        /// <summary>
        /// Speed of the pump over the day, in rpm: between 1200 and 1800.
        /// </summary>
        private static float Speed(long time)
        {
            return (float)(1500 + 300 * Math.Sin(2 * Math.PI * (time % 86400) / 86400));
        }

        /// <summary>
        /// Time, vibration velocity x/y/z (counts of 32 * 9.81 / 8192 mm/s), skin temperature,
        /// speed, bearing condition x/y/z, blade, flow turbulence, looseness, misalignment,
        /// cavitation, unbalance and clogging indicators, time index, CRC.
        /// </summary>
        public override byte[] TrendRecord(long time)
        {
            var speed = Speed(time);
            var record = new byte[TrendSize];
            using (var writer = new BinaryWriter(new MemoryStream(record)))
            {
                writer.Write((uint)time);
                foreach (var velocity in new[] { 2.0, 1.6, 1.2 })
                {
                    writer.Write((ushort)(velocity * speed / 1500 * 8192000 / (32 * 9810)));
                }

                writer.Write(20 + speed / 100);
                writer.Write(speed);
                writer.Write(new byte[] { 12, 10, 11 });
                foreach (var indicator in new[] { 0.05f, 0.1f, 0.08f, 0.12f, 0.03f, 0.09f, 0.02f })
                {
                    writer.Write(indicator * speed / 1500);
                }

                writer.Write(new byte[] { 0xFF, 0xFF, 0xFF });
            }

            Crc16.Append(record, TrendSize - 2);
            return record;
        }
    }
}
