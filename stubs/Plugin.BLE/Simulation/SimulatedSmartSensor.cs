// Stand-in for Plugin.BLE: a simulated SmartSensor (firmware 9.0) on a running induction motor. It
// records a trend every trend interval of its configuration; each record is computed from the
// record's time and the motor of the stored nameplate, so the same time gives the same values.
using System;
using System.IO;
using System.Linq;

namespace Plugin.BLE.Simulation
{
    internal class SimulatedSmartSensor : AlpwiseSensor
    {
        private const int TrendSize = 48;

        private byte[] _calibratedData;

        public SimulatedSmartSensor(string name) : base(name, "9.0")
        {
        }

        protected override int NameplateSize => 179;

        protected override int RawTrendSize => 18444;

        protected override void FactoryReset()
        {
            base.FactoryReset();
            _calibratedData = null;
        }

        protected override Transfer StartOwnProcessed(byte id, byte[] parameter, out byte error)
        {
            error = 0;
            switch (id)
            {
                case 1:
                    return Records(new[] { Cumulative() }, 16);
                case 2:
                    return Trends(parameter, TrendRecord, 16, out error);
                case 12:
                    return Records(new[] { TrendRecord(Now) }, 16);
                case 13:
                    // The sensor keeps the measured current the user enters, and beside it its own
                    // estimate of the current, slip and speed.
                    var motor = Motor();
                    var load = Load(Now);
                    _calibratedData = new byte[16];
                    using (var writer = new BinaryWriter(new MemoryStream(_calibratedData)))
                    {
                        writer.Write(BitConverter.ToSingle(parameter, 0));
                        writer.Write(motor.Current * load);
                        writer.Write(motor.RatedSlip * load);
                        writer.Write(motor.Speed(load));
                    }

                    SendResponse(0, _calibratedData);
                    return null;
                case 14:
                    if (_calibratedData == null)
                    {
                        error = ErrorMotorNotCalibrated;
                        return null;
                    }

                    SendResponse(0, _calibratedData);
                    return null;
                default:
                    error = ErrorBadProcessedType;
                    return null;
            }
        }

        /// <summary>
        /// Load between 50 and 80 % of rated power over the day.
        /// </summary>
        private static float Load(long time)
        {
            return (float)(0.65 + 0.15 * Math.Sin(2 * Math.PI * (time % 86400) / 86400));
        }

        /// <summary>
        /// Trend record of firmware 9.0: time, acceleration, skin temperature, line frequency,
        /// speed (rpm) with its flags, broken rotor, eccentricity, currents, time index, harmonics,
        /// amplitude, CRC.
        /// </summary>
        private byte[] TrendRecord(long time)
        {
            var motor = Motor();
            var load = Load(time);
            var record = new byte[TrendSize];
            using (var writer = new BinaryWriter(new MemoryStream(record)))
            {
                writer.Write((int)time);
                writer.Write((short)(30 + 20 * load));
                writer.Write((short)(25 + 20 * load));
                writer.Write((short)(20 + 20 * load));
                var skinTemperature = 30 + 25 * load;
                writer.Write((ushort)((skinTemperature + 46.85) * 65536 / 175.72));
                writer.Write(motor.LineFrequency);
                writer.Write((short)Math.Round(motor.Speed(load)));
                // Speed flags: close to the last value, best quality, forward.
                writer.Write((byte)0b0111);
                writer.Write((ushort)10);
                writer.Write((ushort)8);
                writer.Write(new byte[] { (byte)(40 * load), (byte)(41 * load), (byte)(39 * load) });
                // Time index: the motor ran in every slot of the interval.
                writer.Write(new byte[] { 0xFF, 0xFF, 0xFF });
                writer.Write(Enumerable.Range(1, 15).Select(h => (byte)(100 / h)).ToArray());
                writer.Write((ushort)(1000 * load));
            }

            Crc16.Append(record, TrendSize - 2);
            return record;
        }

        /// <summary>
        /// Energy (kWh), operating hours, starts, motor status now and before, start of recording,
        /// CRC of the first 14 bytes.
        /// </summary>
        private byte[] Cumulative()
        {
            var hours = (Now - RecordingStart) / 3600;
            var cumulative = new byte[16];
            using (var writer = new BinaryWriter(new MemoryStream(cumulative)))
            {
                writer.Write(Motor().Power * 0.65f * hours);
                writer.Write((ushort)hours);
                writer.Write((ushort)(1 + hours / 24));
                writer.Write((byte)1);
                writer.Write((byte)0);
                writer.Write((uint)RecordingStart);
            }

            Crc16.Append(cumulative, 14);
            return cumulative;
        }

        /// <summary>
        /// The motor of the selected configuration of the stored nameplate; without one, a 15 kW
        /// four-pole motor on 50 Hz.
        /// </summary>
        private MotorRating Motor()
        {
            if (Nameplate == null)
            {
                return new MotorRating(15, 50, 1460, 28);
            }

            var selected = (Nameplate[60] >> 2) & 0x3;
            var offset = 61 + 24 * (selected == 0 ? 0 : selected - 1);
            return new MotorRating(
                BitConverter.ToSingle(Nameplate, offset),
                BitConverter.ToSingle(Nameplate, offset + 4),
                BitConverter.ToSingle(Nameplate, offset + 16),
                BitConverter.ToSingle(Nameplate, offset + 12));
        }

        private class MotorRating
        {
            public MotorRating(float power, float lineFrequency, float ratedSpeed, float current)
            {
                Power = power;
                LineFrequency = lineFrequency > 0 ? lineFrequency : 50;
                Current = current;
                var ratedSpeedOrSynchronous = ratedSpeed > 0 ? ratedSpeed : 1500;
                var polePairs = Math.Max(1, (int)(LineFrequency * 60 / ratedSpeedOrSynchronous));
                SynchronousSpeed = LineFrequency * 60 / polePairs;
                RatedSlip = (SynchronousSpeed - ratedSpeedOrSynchronous) / SynchronousSpeed;
            }

            public float Power { get; }

            public float LineFrequency { get; }

            public float Current { get; }

            public float SynchronousSpeed { get; }

            public float RatedSlip { get; }

            /// <summary>
            /// Slip grows with the load, so the speed falls below synchronous speed.
            /// </summary>
            public float Speed(float load) => SynchronousSpeed * (1 - RatedSlip * load);
        }
    }
}
