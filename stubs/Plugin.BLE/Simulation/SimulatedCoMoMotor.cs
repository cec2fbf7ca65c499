// Stand-in for Plugin.BLE: the motor profile of a simulated CoMo sensor, on a 4-pole motor at 50 Hz.
// Its trends, 34-byte records, are computed from each record's time.
using System;
using System.IO;

namespace Plugin.BLE.Simulation
{
    internal class SimulatedCoMoMotor : CoMoProfile
    {
        private const int TrendSize = 34;

        public override byte ModelId => 1;

        public override int NameplateSize => 179;

        /// <summary>
        /// Load of the motor over the day: between 0.5 and 0.8.
        /// </summary>
        private static double Load(long time)
        {
            return 0.65 + 0.15 * Math.Sin(2 * Math.PI * (time % 86400) / 86400);
        }

        /// <summary>
        /// Time, vibration velocity x/y/z (counts of 32 * 9.81 / 8192 mm/s), skin temperature, line
        /// frequency, speed, broken rotor and eccentricity indexes, current x/y/z, time index, CRC.
        /// </summary>
        public override byte[] TrendRecord(long time)
        {
            var load = Load(time);
            var record = new byte[TrendSize];
            using (var writer = new BinaryWriter(new MemoryStream(record)))
            {
                writer.Write((uint)time);
                foreach (var velocity in new[] { 1.2, 1.0, 0.8 })
                {
                    writer.Write((ushort)(velocity * load * 8192000 / (32 * 9810)));
                }

                writer.Write((float)(30 + 20 * load));
                writer.Write(50f);
                writer.Write((float)(1500 - 30 * load));
                writer.Write((ushort)(10 * load));
                writer.Write((ushort)(5 * load));
                writer.Write(new byte[] { (byte)(40 * load), (byte)(40 * load), (byte)(40 * load) });
                writer.Write(new byte[] { 0xFF, 0xFF, 0xFF });
            }

            Crc16.Append(record, TrendSize - 2);
            return record;
        }
    }
}
