/*
 * Decodes fixed-layout binary payloads from the pump sensor into model objects by reading fields
 * one after another with a BinaryReader. Nameplate and trend layouts depend on the firmware
 * version string: some fields exist only at or above a version threshold. A wrong version
 * therefore shifts every later field, and a short buffer makes BinaryReader throw
 * EndOfStreamException. CRC fields are read into the models but not checked here. The nameplate
 * layout mirrors PumpSensorEncoder. GetBits unpacks the trend's time-index bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Utils
{
    internal class PumpSensorDecoder
    {
        /// <summary>
        /// Layout: type byte, 20-byte model, a motor-type byte from firmware 2.1, five floats, a
        /// blade-count byte, four floats and a 16-bit CRC. That is 60 bytes, or 61 with the
        /// motor-type byte.
        /// </summary>
        internal static PumpSensorNameplate BuildNameplate(byte[] data, string firmwareVersion)
        {
            PumpSensorNameplate nameplate = new PumpSensorNameplate();
            nameplate.FirmwareVersion = firmwareVersion;
            using (MemoryStream ms = new MemoryStream(data))
            using (BinaryReader reader = new BinaryReader(ms))
            {
                nameplate.Type = (PumpType) reader.ReadByte();
                nameplate.Model = reader.ReadBytes(20).ToSanitizedString();
                // Version comparison is numeric per component, so "2.10" counts as newer than
                // "2.9"; a malformed string makes Version.Parse throw.
                if (Version.Parse(firmwareVersion) >= Version.Parse("2.1"))
                {
                    nameplate.MotorType = (SpeedControlType) reader.ReadByte();
                }
                nameplate.Voltage = reader.ReadSingle().ToLittleEndian();
                nameplate.Speed = reader.ReadSingle().ToLittleEndian();
                nameplate.Frequency = reader.ReadSingle().ToLittleEndian();
                nameplate.Current = reader.ReadSingle().ToLittleEndian();
                nameplate.Power = reader.ReadSingle().ToLittleEndian();
                nameplate.NumberOfBlades = reader.ReadByte();
                nameplate.RatedFlow = reader.ReadSingle().ToLittleEndian();
                nameplate.MaximumPressure = reader.ReadSingle().ToLittleEndian();
                nameplate.MaximumFluidTempreture = reader.ReadSingle().ToLittleEndian();
                nameplate.HeadPressure = reader.ReadSingle().ToLittleEndian();
                nameplate.Crc = reader.ReadUInt16().ToLittleEndian();
            }

            return nameplate;
        }

        /// <summary>
        /// The payload is 50 bytes for versions below 2.1, 52 from 2.1 and 56 from 2.4. The
        /// optional fields are skin temperature (2 bytes) and motor speed (4 bytes).
        /// </summary>
        internal static PumpSensorTrend BuildTrend(byte[] data, string firmwareVersion)
        {
            PumpSensorTrend trend = new PumpSensorTrend();
            using (MemoryStream ms = new MemoryStream(data))
            using (BinaryReader reader = new BinaryReader(ms))
            {
                trend.DateTime = reader.ReadUInt32().ToLittleEndian();
                if (Version.Parse(firmwareVersion) >= Version.Parse("1.5"))
                {
                    // Raw count times 32/4096 times 9810/2000; for example, raw 4096 gives 156.96.
                    trend.AccRmsVelX = reader.ReadInt16().ToLittleEndian() * 32f / 4096f * 9810f / 2000f;
                    trend.AccRmsVelY = reader.ReadInt16().ToLittleEndian() * 32f / 4096f * 9810f / 2000f;
                    trend.AccRmsVelZ = reader.ReadInt16().ToLittleEndian() * 32f / 4096f * 9810f / 2000f;
                }
                else
                {
                    // 4096 × 2000 = 8192000, so this is the same scale factor as the newer branch,
                    // with a different order of float operations.
                    trend.AccRmsVelX = reader.ReadInt16().ToLittleEndian() * 32f * 9810f / 8192000.0f;
                    trend.AccRmsVelY = reader.ReadInt16().ToLittleEndian() * 32f * 9810f / 8192000.0f;
                    trend.AccRmsVelZ = reader.ReadInt16().ToLittleEndian() * 32f * 9810f / 8192000.0f;
                }
                if (Version.Parse(firmwareVersion) >= Version.Parse("2.1"))
                {
                    var tempRaw = reader.ReadUInt16().ToLittleEndian();
                    // Maps the unsigned 0..65535 range onto about -46.85..128.87; raw 32768 gives
                    // 87.86 - 46.85 = 41.01.
                    trend.SkinTemperature = 175.72f * tempRaw / 65536f - 46.85f;
                }
                trend.PumpRunningSpeed = reader.ReadSingle().ToLittleEndian();
                if (Version.Parse(firmwareVersion) >= Version.Parse("2.4"))
                {
                    trend.MotorRunningSpeed = reader.ReadSingle().ToLittleEndian();
                }
                trend.BearingX = reader.ReadByte();
                trend.BearingY = reader.ReadByte();
                trend.BearingZ = reader.ReadByte();
                trend.BladeProb = reader.ReadSingle().ToLittleEndian();
                trend.FlowTurbulence = reader.ReadSingle().ToLittleEndian();
                trend.Looseness = reader.ReadSingle().ToLittleEndian();
                trend.Misalignment = reader.ReadSingle().ToLittleEndian();
                trend.Cavitation = reader.ReadSingle().ToLittleEndian();
                trend.Unbalance = reader.ReadSingle().ToLittleEndian();
                trend.Clogging = reader.ReadSingle().ToLittleEndian();
                if (Version.Parse(firmwareVersion) >= Version.Parse("2.0"))
                {
                    // Both branches of this version check consume three bytes, so CrcField sits at
                    // the same offset either way. Here the three bytes become 24 values of 0 or 1,
                    // each byte expanded most significant bit first. After the reversal, index 0
                    // is the lowest bit of the third byte: bytes 0x80, 0x00, 0x01 give index 0 = 1
                    // and index 23 = 1.
                    int[] i = reader.ReadBytes(3).SelectMany(GetBits).ToArray();
                    Array.Reverse(i);
                    trend.TimeIndexData = i;
                }
                else
                {
                    // The raw 16-bit value is divided by 60; raw 90 gives 1.5.
                    trend.PumpOnTime = reader.ReadInt16().ToLittleEndian() / 60f;
                    trend.PumpStatus = reader.ReadByte();
                }
                trend.CrcField = reader.ReadUInt16().ToLittleEndian();
            }

            return trend;
        }

        /// <summary>
        /// Six bytes: operating time, number of starts, then the CRC that ReadCumulativeProcessor
        /// compares against a checksum of the first four bytes.
        /// </summary>
        internal static PumpSensorCumulative BuildCumulative(byte[] data)
        {
            PumpSensorCumulative cumulative = new PumpSensorCumulative();
            using (MemoryStream ms = new MemoryStream(data))
            using (BinaryReader reader = new BinaryReader(ms))
            {
                cumulative.TotalOperatingTime = reader.ReadUInt16().ToLittleEndian();
                cumulative.NumberOfStarts = reader.ReadUInt16().ToLittleEndian();
                cumulative.Crc = reader.ReadUInt16().ToLittleEndian();
            }

            return cumulative;
        }

        /// <summary>
        /// Fixed 58-byte layout: flag byte, six accelerometer shorts, a 16-bit temperature, a byte
        /// temperature, two floats, two ints, six floats and a 16-bit checksum.
        /// </summary>
        internal static SmartSensorSelfTest BuildSelfTest(byte[] data)
        {
            SmartSensorSelfTest selfTest = new SmartSensorSelfTest();
            using (MemoryStream ms = new MemoryStream(data))
            using (BinaryReader reader = new BinaryReader(ms))
            {
                byte messageBit = reader.ReadByte();

                // The top three bits are the magnetometer axis flags and the low five are error
                // bits. For 0xA3: type = 5 sets MagX and MagZ, and error = 3 sets MagError and
                // AccError.
                byte type = (byte)(messageBit >> 5);
                byte error = (byte)(messageBit & 0x1f);

                selfTest.MagXFlag = ((type >> 0) & 0x01) == 1;
                selfTest.MagYFlag = ((type >> 1) & 0x01) == 1;
                selfTest.MagZFlag = ((type >> 2) & 0x01) == 1;

                selfTest.MagError = ((error >> 0) & 0x01) == 1;
                selfTest.AccError = ((error >> 1) & 0x01) == 1;
                selfTest.TempBmcError = ((error >> 2) & 0x01) == 1;
                selfTest.TempSiError = ((error >> 3) & 0x01) == 1;
                selfTest.MicError = ((error >> 4) & 0x01) == 1;

                // Array initializer elements are evaluated left to right, so element order matches
                // wire order.
                selfTest.AccPositiveDeflection = new[]
                { reader.ReadInt16().ToLittleEndian(), reader.ReadInt16().ToLittleEndian(), reader.ReadInt16().ToLittleEndian()};
                selfTest.AccNegativeDeflection = new[]
                { reader.ReadInt16().ToLittleEndian(), reader.ReadInt16().ToLittleEndian(), reader.ReadInt16().ToLittleEndian()};

                // Same 175.72 / 65536 - 46.85 conversion as trend skin temperature, and read as an
                // unsigned 16-bit value as well.
                selfTest.TempSi = 175.72f * reader.ReadUInt16().ToLittleEndian() / 65536f - 46.85f;
                // One step is 0.5 above an offset of 23; byte 10 gives 28, and the range is 23 to
                // 150.5.
                selfTest.TempBmc = reader.ReadByte() * 0.5f + 23;

                // Object initializer members are evaluated in written order, so reordering them
                // would change which bytes each field receives.
                selfTest.MicrophoneProcessed = new SmartSensorSelfTest.MicrophoneData
                {
                    Rms = reader.ReadSingle().ToLittleEndian(),
                    Mean = reader.ReadSingle().ToLittleEndian(),
                    Min = reader.ReadInt32().ToLittleEndian(),
                    Max = reader.ReadInt32().ToLittleEndian(),
                    Snrs = new[]
                    {
                        reader.ReadSingle().ToLittleEndian(),
                        reader.ReadSingle().ToLittleEndian(),
                        reader.ReadSingle().ToLittleEndian(),
                        reader.ReadSingle().ToLittleEndian(),
                        reader.ReadSingle().ToLittleEndian(),
                        reader.ReadSingle().ToLittleEndian()
                    }
                };
                selfTest.Checksum = reader.ReadUInt16().ToLittleEndian();
            }

            return selfTest;
        }

        /// <summary>
        /// Selects the most significant bit of a byte.
        /// </summary>
        private static readonly int MaskForBits = 0x80;

        /// <summary>
        /// Lazily yields eight 0/1 values, most significant bit first, by testing the top bit and
        /// shifting left; 0x05 yields 0,0,0,0,0,1,0,1.
        /// </summary>
        private static IEnumerable<int> GetBits(byte value)
        {
            for (int i = 0; i < 8; i++)
            {
                yield return (value & MaskForBits) == 0 ? 0 : 1;
                value = (byte)(value << 1);
            }
        }
    }
}
