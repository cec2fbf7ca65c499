/*
 * Decodes raw pump byte arrays into models with BinaryReader. BuildNameplate reads one fixed
 * 61-byte nameplate record, and BuildMeasurements slices a trend dump into 54-byte records, each
 * decoded by BuildTrend. The field order in both readers must match the device layout byte for
 * byte, and the nameplate order mirrors CoMoPumpEncoder.EncodeNameplate.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils
{
    internal class CoMoPumpDecoder
    {
        internal static CoMoPumpNameplate BuildNameplate(byte[] data)
        {
            CoMoPumpNameplate nameplate = new CoMoPumpNameplate();
            using (var stream = new MemoryStream(data))
            using (var reader = new BinaryReader(stream))
            {
                // Offsets are: type 0, model 1 to 20, motor type 21, five floats 22 to 41, blade
                // count 42, four floats 43 to 58, and CRC 59 and 60.
                nameplate.Type = (PumpType)reader.ReadByte();
                // Model is a fixed 20-byte text field, cleaned by ToSanitizedString.
                nameplate.Model = reader.ReadBytes(20).ToSanitizedString();
                nameplate.MotorType = (SpeedControlType)reader.ReadByte();
                nameplate.Voltage = ByteUtils.ToLittleEndian(reader.ReadSingle());
                nameplate.Speed = ByteUtils.ToLittleEndian(reader.ReadSingle());
                nameplate.Frequency = ByteUtils.ToLittleEndian(reader.ReadSingle());
                nameplate.Current = ByteUtils.ToLittleEndian(reader.ReadSingle());
                nameplate.Power = ByteUtils.ToLittleEndian(reader.ReadSingle());
                nameplate.NoOfBlades = reader.ReadByte();
                nameplate.RatedFlow = ByteUtils.ToLittleEndian(reader.ReadSingle());
                nameplate.MaxPressure = ByteUtils.ToLittleEndian(reader.ReadSingle());
                nameplate.MaxFluidTemp = ByteUtils.ToLittleEndian(reader.ReadSingle());
                nameplate.HeadPressure = ByteUtils.ToLittleEndian(reader.ReadSingle());
                nameplate.Crc = ByteUtils.ToLittleEndian(reader.ReadUInt16());
            }
            return nameplate;
        }

        internal static List<CoMoPumpTrendData> BuildMeasurements(byte[] data)
        {
            // Bytes are grouped by index / 54, so 108 bytes give records from 0 to 53 and 54 to
            // 107. An empty array gives an empty list, and a short final group makes BinaryReader
            // throw EndOfStreamException when BuildTrend reads past its end.
            return data.Select((p, i) => new { Value = p, Index = i }).GroupBy(p => p.Index / 54, p => p.Value).Select(p => BuildTrend(p.ToArray())).ToList();
        }

        private static CoMoPumpTrendData BuildTrend(byte[] data)
        {
            CoMoPumpTrendData trend = new CoMoPumpTrendData();
            using (var stream = new MemoryStream(data))
            using (var reader = new BinaryReader(stream))
            {
                // Record layout is a 4-byte time, three 2-byte vibration values, two floats, three
                // bearing bytes, seven floats, three time-index bytes and a 2-byte CRC, 54 bytes
                // in total.
                trend.DateTime = ByteUtils.ToLittleEndian(reader.ReadUInt32());
                // The raw count is scaled by 32 × 9810 / 8192000, so a raw value of 1000 becomes
                // about 38.32.
                trend.AccRmsVelocityX = ByteUtils.ToLittleEndian(reader.ReadUInt16()) * 32.0f * 9810.0f / 8192000.0f;
                trend.AccRmsVelocityY = ByteUtils.ToLittleEndian(reader.ReadUInt16()) * 32.0f * 9810.0f / 8192000.0f;
                trend.AccRmsVelocityZ = ByteUtils.ToLittleEndian(reader.ReadUInt16()) * 32.0f * 9810.0f / 8192000.0f;
                trend.SkinTemperature = ByteUtils.ToLittleEndian(reader.ReadSingle());
                trend.RunningSpeed = ByteUtils.ToLittleEndian(reader.ReadSingle());
                trend.BearingX = reader.ReadByte();
                trend.BearingY = reader.ReadByte();
                trend.BearingZ = reader.ReadByte();
                trend.BladeProb = ByteUtils.ToLittleEndian(reader.ReadSingle());
                trend.FlowTurbulence = ByteUtils.ToLittleEndian(reader.ReadSingle());
                trend.Looseness = ByteUtils.ToLittleEndian(reader.ReadSingle());
                trend.Misalignment = ByteUtils.ToLittleEndian(reader.ReadSingle());
                trend.Cavitation = ByteUtils.ToLittleEndian(reader.ReadSingle());
                trend.Unbalance = ByteUtils.ToLittleEndian(reader.ReadSingle());
                trend.Clogging = ByteUtils.ToLittleEndian(reader.ReadSingle());
                int[] timeIndexData = reader.ReadBytes(3).SelectMany(b => CoMoDecoder.GetBits(b)).ToArray();
                // Reversing the whole concatenated bit array puts the bits of the third byte
                // first, in reversed order.
                Array.Reverse(timeIndexData);
                trend.TimeIndexData = timeIndexData;
                trend.CrcField = ByteUtils.ToLittleEndian(reader.ReadUInt16());
            }
            return trend;
        }
    }
}
