using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils
{
    internal class CoMoMotorDecoder
    {
        /// <summary>
        /// Builds a Nameplate object from an aray of bytes.
        /// </summary>
        /// <param name="data">Array of bytes representing a Nameplate object</param>
        /// <returns>Nameplate object</returns>
        internal static CoMoMotorNameplate BuildNameplate(byte[] data)
        {
            // The fields are read strictly in wire order: names, the config byte, three 24-byte
            // configurations, two bearing blocks, then the CRC. Reordering any read shifts every
            // later field. The total is 40+20+1+72+22+22+2 = 179 bytes, and a shorter buffer
            // throws at the first read past its end.
            var nameplate = new CoMoMotorNameplate();
            using (var stream = new MemoryStream(data))
            {
                using (var reader = new BinaryReader(stream))
                {

                    // Name Plate Motor Name (40 Bytes)
                    nameplate.MotorName = reader.ReadBytes(40).ToSanitizedString();

                    // Name Plate Motor Serial Number  (20 Bytes)
                    nameplate.SerialNumber = reader.ReadBytes(20).ToSanitizedString();

                    // Name Plate Retro Fit and Selectec Motor Configuration (1 Byte)
                    //Bits 0,1: Retrofit and Editable Parameters
                    //Bits 2,3: Selected motor config
                    //Bits 4-7: Selected motor type
                    byte motorConfigByte = reader.ReadByte();
                    // Bit positions and widths here must mirror CoMoMotorEncoder.EncodeNameplate,
                    // or a round trip changes the selection and the motor type.
                    nameplate.Retrofit = motorConfigByte.GetBitValue(0);
                    nameplate.Editable = motorConfigByte.GetBitValue(1);
                    // This is a two-bit field, so the value is 0 to 3. GetSelectedMotorConfig maps
                    // 0 to MotorConfig1.
                    nameplate.SelectedMotorConfig = motorConfigByte.GetBitsValue(2,2);
                    // This is a four-bit field, so the cast can produce values 0 to 15 whether or
                    // not MotorType defines them.
                    nameplate.MotorType = (MotorType)motorConfigByte.GetBitsValue(4, 4);

                    // Name Plate Motor 70 subscribed configuration (24 Bytes)
                    nameplate.MotorConfig1 = new CoMoMotorConfiguration()
                    {
                        Power = (reader.ReadSingle()).ToLittleEndian(),
                        LineFrequency = (reader.ReadSingle()).ToLittleEndian(),
                        Voltage = (reader.ReadSingle()).ToLittleEndian(),
                        Current = (reader.ReadSingle()).ToLittleEndian(),
                        Speed = (reader.ReadSingle()).ToLittleEndian(),
                        PowerFactor = (reader.ReadSingle()).ToLittleEndian(),
                    };

                    // Name Plate Motor 72 subscribed configuration (24 Bytes)
                    nameplate.MotorConfig2 = new CoMoMotorConfiguration()
                    {
                        Power = (reader.ReadSingle()).ToLittleEndian(),
                        LineFrequency = (reader.ReadSingle()).ToLittleEndian(),
                        Voltage = (reader.ReadSingle()).ToLittleEndian(),
                        Current = (reader.ReadSingle()).ToLittleEndian(),
                        Speed = (reader.ReadSingle()).ToLittleEndian(),
                        PowerFactor = (reader.ReadSingle()).ToLittleEndian(),
                    };

                    // Name Plate Motor 74 subscribed configuration (24 Bytes)
                    nameplate.MotorConfig3 = new CoMoMotorConfiguration()
                    {
                        Power = (reader.ReadSingle()).ToLittleEndian(),
                        LineFrequency = (reader.ReadSingle()).ToLittleEndian(),
                        Voltage = (reader.ReadSingle()).ToLittleEndian(),
                        Current = (reader.ReadSingle()).ToLittleEndian(),
                        Speed = (reader.ReadSingle()).ToLittleEndian(),
                        PowerFactor = (reader.ReadSingle()).ToLittleEndian(),
                    };

                    // Name Plate Bearing DS Name (10 Bytes)
                    nameplate.DsBearing = reader.ReadBytes(10).ToSanitizedString();

                    // Name Plate Bearing DS BPFO (4 Bytes)
                    nameplate.DsBpfo = (reader.ReadSingle()).ToLittleEndian();

                    // Name Plate Bearing DS BPFI (4 Bytes)
                    nameplate.DsBpfi = (reader.ReadSingle()).ToLittleEndian();

                    // Name Plate Bearing DS BSF (4 Bytes)
                    nameplate.DsBsf = (reader.ReadSingle()).ToLittleEndian();

                    // Name Plate Bearing NDS Name (10 Bytes)
                    nameplate.NdsBearing = reader.ReadBytes(10).ToSanitizedString();

                    // Name Plate Bearing NDS BPFO (4 Bytes)
                    nameplate.NdsBpfo = (reader.ReadSingle()).ToLittleEndian();

                    // Name Plate Bearing NDS BPFI (4 Bytes)
                    nameplate.NdsBpfi = (reader.ReadSingle()).ToLittleEndian();

                    // Name Plate Bearing NDS BSF (4 Bytes)
                    nameplate.NdsBsf = (reader.ReadSingle()).ToLittleEndian();

                    // Name Plate CRC (2 Bytes) [Last value in array of bytes]
                    nameplate.Crc = (reader.ReadUInt16()).ToLittleEndian();
                }
            }
            // The Crc is stored as read and is not checked against the preceding bytes here.
            return nameplate;
        }

        /// <summary>
        /// Builds a list of CoMo motor trend data from an array of bytes
        /// </summary>
        /// <param name="data">An array of bytes</param>
        /// <returns>List of CoMo motor trend data</returns>
        internal static List<CoMoMotorTrendData> BuildMeasurements(byte[] data)
        {
            // Splits the buffer into consecutive 34-byte records, each passed to BuildTrend. A
            // trailing partial group is still passed on, so the BuildTrend call for it can fail on
            // a short read; an empty buffer yields an empty list.
            return data.Select((p, i) => new { Index = i, Value = p })
                .GroupBy(p => p.Index / 34, p => p.Value)
                .Select(p => BuildTrend(p.ToArray())).ToList();
        }

        /// <summary>
        /// Builds a CoMo motor trend data object from an array of bytes
        /// </summary>
        /// <param name="data">An array of bytes</param>
        /// <returns>Builds a CoMo motor trend data</returns>
        private static CoMoMotorTrendData BuildTrend(byte[] data)
        {
            // The record layout is 4 + 3*2 + 3*4 + 2*2 + 3 + 3 + 2 = 34 bytes, which must match
            // the group size in BuildMeasurements.
            var trend = new CoMoMotorTrendData();
            using (var stream = new MemoryStream(data))
            {
                using (var reader = new BinaryReader(stream))
                {
                    trend.DateTime = reader.ReadUInt32().ToLittleEndian();
                    // Scales the raw 16-bit count by 32 * 9810 / 8192000. For example, a raw value
                    // of 100 gives 100 * 313920 / 8192000, about 3.83.
                    trend.AccRmsVelocityX = reader.ReadUInt16().ToLittleEndian() * 32 * 9810f / 8192000f;
                    trend.AccRmsVelocityY = reader.ReadUInt16().ToLittleEndian() * 32 * 9810f / 8192000f;
                    trend.AccRmsVelocityZ = reader.ReadUInt16().ToLittleEndian() * 32 * 9810f / 8192000f;
                    trend.SkinTemperature = reader.ReadSingle().ToLittleEndian();
                    trend.LineFrequency = reader.ReadSingle().ToLittleEndian();
                    trend.RunningSpeed = reader.ReadSingle().ToLittleEndian();
                    trend.BrokenRotorIndex = reader.ReadUInt16().ToLittleEndian();
                    trend.EccentricityIndex = reader.ReadUInt16().ToLittleEndian();
                    trend.CurrentX = reader.ReadByte();
                    trend.CurrentY = reader.ReadByte();
                    trend.CurrentZ = reader.ReadByte();
                    // Expands the three bytes into a flat bit array, then reverses the whole array
                    // so that the last bit read comes first.
                    var bytes = reader.ReadBytes(3).SelectMany(CoMoDecoder.GetBits).ToArray();
                    Array.Reverse(bytes);
                    trend.TimeIndexData = bytes;
                    trend.CrcField = reader.ReadUInt16().ToLittleEndian();
                }
            }
            return trend;
        }
    }
}
