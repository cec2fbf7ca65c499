// Stand-in for Plugin.BLE: a simulated PumpSensor (firmware 2.4) on a running pump. Its trends,
// 56-byte records sent in four frames of 14 bytes, are computed from each record's time.
using System;
using System.IO;
using System.Linq;

namespace Plugin.BLE.Simulation
{
    internal class SimulatedPumpSensor : AlpwiseSensor
    {
        private const int TrendSize = 56;

        public SimulatedPumpSensor(string name) : base(name, "2.4")
        {
        }

        protected override int NameplateSize => 61;

        protected override int RawTrendSize => 12296;

        protected override Transfer StartOwnProcessed(byte id, byte[] parameter, out byte error)
        {
            error = 0;
            switch (id)
            {
                case 1:
                    return Records(new[] { Cumulative() }, 16);
                case 2:
                    return Trends(parameter, TrendRecord, 14, out error);
                case 12:
                    return Records(new[] { TrendRecord(Now) }, 14);
                default:
                    error = ErrorBadProcessedType;
                    return null;
            }
        }

        /// <summary>
        /// Speed of the pump over the day, in Hz: between 20 and 30.
        /// </summary>
        private static float Speed(long time)
        {
            return (float)(25 + 5 * Math.Sin(2 * Math.PI * (time % 86400) / 86400));
        }

        /// <summary>
        /// Trend record of firmware 2.4: time, vibration velocity, skin temperature, pump and motor
        /// speed, bearing condition, seven condition indicators, time index, CRC.
        /// </summary>
        private byte[] TrendRecord(long time)
        {
            var speed = Speed(time);
            var record = new byte[TrendSize];
            using (var writer = new BinaryWriter(new MemoryStream(record)))
            {
                writer.Write((uint)time);
                writer.Write((short)(speed * 3));
                writer.Write((short)(speed * 2.5));
                writer.Write((short)(speed * 2));
                writer.Write((ushort)((20 + speed + 46.85) * 65536 / 175.72));
                writer.Write(speed);
                writer.Write(speed * 1.02f);
                writer.Write(new byte[] { 12, 10, 11 });
                foreach (var indicator in new[] { 0.05f, 0.1f, 0.08f, 0.12f, 0.03f, 0.09f, 0.02f })
                {
                    writer.Write(indicator * speed / 25);
                }

                writer.Write(new byte[] { 0xFF, 0xFF, 0xFF });
            }

            Crc16.Append(record, TrendSize - 2);
            return record;
        }

        /// <summary>
        /// Operating hours and starts, then the CRC of those 4 bytes.
        /// </summary>
        private byte[] Cumulative()
        {
            var hours = (Now - RecordingStart) / 3600;
            var cumulative = new byte[6];
            BitConverter.GetBytes((ushort)hours).CopyTo(cumulative, 0);
            BitConverter.GetBytes((ushort)(1 + hours / 24)).CopyTo(cumulative, 2);
            Crc16.Append(cumulative, 4);
            return cumulative;
        }
    }
}
