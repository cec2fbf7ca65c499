/*
 * Static helpers that turn raw sensor bytes into values and models. The first three methods read
 * flags from the first header byte: bit 0 for error, bit 1 for end of transmission, and two bits
 * from bit 2 for the sequence number. The Build and Get methods read payloads field by field with
 * a BinaryReader in a fixed order, so that order must match CoMoEncoder's writer. Input that is
 * too short makes the reader throw at the first missing field.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using System;
using System.Collections.Generic;
using System.IO;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
    class CoMoDecoder
    {
        internal static Boolean IsError(Byte[] header)
        {
            return header[0].GetBit(0);
        }

        internal static Boolean IsEot(Byte[] header)
        {
            return header[0].GetBit(1);
        }

        internal static Int32 GetSequenceNumber(Byte[] header)
        {
            return (Int32) header[0].GetBitsValue(2, 2);
        }

        internal static CoMoTagConfig BuildTagConfig(Byte[] data)
        {
            // Layout: three 1-byte thresholds, two 4-byte floats, then timing fields of 2, 4, 2,
            // 4, 4 and 2 bytes, 29 bytes in all. A 2-byte CRC follows, making 31; CoMoEncoder
            // checksums exactly those first 29.
            CoMoTagConfig config = new CoMoTagConfig();
            using (var ms = new MemoryStream(data))
            using (BinaryReader binaryReader = new BinaryReader(ms))
            {
                config.RmsThrshldX = binaryReader.ReadByte();
                config.RmsThrshldY = binaryReader.ReadByte();
                config.RmsThrshldZ = binaryReader.ReadByte();
                // Multi-byte fields pass through ToLittleEndian after reading, the same conversion
                // CoMoEncoder applies before writing, so a round trip keeps the values.
                config.AccSampFreq = binaryReader.ReadSingle().ToLittleEndian();
                config.MagSampFreq = binaryReader.ReadSingle().ToLittleEndian();
                config.BleFastAdvInterval = binaryReader.ReadUInt16().ToLittleEndian();
                config.BleFastAdvDuration = binaryReader.ReadUInt32().ToLittleEndian();
                config.BleSlowAdvInterval = binaryReader.ReadUInt16().ToLittleEndian();
                config.BleSlowAdvDuration = binaryReader.ReadUInt32().ToLittleEndian();
                config.BleOffDuration = binaryReader.ReadUInt32().ToLittleEndian();
                config.TrendInterval = binaryReader.ReadUInt16().ToLittleEndian();
                // The CRC is stored as read; it is not checked against the other fields here.
                config.CrcField = binaryReader.ReadUInt16().ToLittleEndian();
            }
            return config;
        }

        internal static CoMoPasskey GetAuthenticationResult(Byte[] data)
        {
            CoMoPasskey passkeyResponse = new CoMoPasskey();
            using (var ms = new MemoryStream(data))
            using (BinaryReader binaryReader = new BinaryReader(ms))
            {
                // Only the first three bytes are read; any passkey or lockout bytes after them are
                // ignored.
                passkeyResponse.UserRequest = binaryReader.ReadByte();
                passkeyResponse.SensorReply = binaryReader.ReadByte();
                passkeyResponse.Role = binaryReader.ReadByte();
            }
            return passkeyResponse;
        }
        /// <summary>
        /// The firmware version is text, cut at the first NUL.
        /// </summary>
        internal static String GetFirmwareVersion(Byte[] data)
        {
            return data.ToSanitizedString();
        }

        internal static Single BuildBatteryVoltage(Byte[] data)
        {
            // The two-byte value is divided by 1000; a raw 3300, for example, gives 3.3.
            return (float)data.ToUShort() / 1000;
        }

        internal static ComoRtcConfig BuildRtcConfig(Byte[] data)
        {
            ComoRtcConfig config = new ComoRtcConfig();
            using (var ms = new MemoryStream(data))
            using (BinaryReader binaryReader = new BinaryReader(ms))
            {
                // Reads three uint32 fields, 12 bytes; CoMoEncoder writes back only the first two.
                config.EpochTime = binaryReader.ReadUInt32();
                config.MicroSeconds = binaryReader.ReadUInt32();
                config.Status = binaryReader.ReadUInt32();
            }
            return config;
        }

       
        internal static IEnumerable<int> GetBits(byte value)
        {
            for (int i = 0; i < 8; i++)
            {
                // Bits come out most significant first. After bit 0x80 is tested, doubling moves
                // the next bit into place, and the compound assignment truncates back to a byte.
                // Example: 0xA0 yields 1,0,1,0,0,0,0,0.
                yield return (((value & 0x80) == 0) ? (int)0 : (int)1 );
                value *= 2;
            }
        }
    }
}
