/*
 * Serializes models into the byte payloads sent to the sensor. BinaryWriter writes each field in
 * statement order with no padding, matching the order CoMoDecoder reads. Sensor config ends in a
 * checksum over its preceding bytes. The RTC payload carries only epoch time and microseconds.
 * StringToBytes produces fixed-length, zero-padded UTF-8 fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Utils;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
    internal class CoMoEncoder
    {
        internal static byte[] EncodeSensorConfig(CoMoTagConfig config)
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(config.RmsThrshldX);
                bw.Write(config.RmsThrshldY);
                bw.Write(config.RmsThrshldZ);
                bw.Write(config.AccSampFreq.ToLittleEndian());
                bw.Write(config.MagSampFreq.ToLittleEndian());
                bw.Write(config.BleFastAdvInterval.ToLittleEndian());
                bw.Write(config.BleFastAdvDuration.ToLittleEndian());
                bw.Write(config.BleSlowAdvInterval.ToLittleEndian());
                bw.Write(config.BleSlowAdvDuration.ToLittleEndian());
                bw.Write(config.BleOffDuration.ToLittleEndian());
                bw.Write(config.TrendInterval.ToLittleEndian());
                // ToArray snapshots the stream before the checksum goes in. With the widths the
                // decoder reads, the fields so far total 29 bytes, so Take(29) covers all of them.
                var checkSum = CoMoSensorUtils.ComputeChecksum(ms.ToArray().Take(29).ToArray());
                bw.Write(checkSum.ToLittleEndian());
                return ms.ToArray();
            }
        }
       
        internal static byte[] EncodeRtcConfig(ComoRtcConfig comoRtcConfig)
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                // Status is not written, so this payload is 8 bytes, not the 12 that
                // BuildRtcConfig reads.
                bw.Write(comoRtcConfig.EpochTime);
                bw.Write(comoRtcConfig.MicroSeconds);
                return ms.ToArray();
            }
        }

        internal static byte[] EncodeAuthenticatePasskey(CoMoPasskey passkeyRequest)
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(passkeyRequest.UserRequest); // User request - based on this data, the Tag will answer with read/write operation
                bw.Write(passkeyRequest.SensorReply); // Tag answer - based on this reply, the App can proceed with sending / receiving setting / sensor data 
                bw.Write(passkeyRequest.Role);
                // A byte array is written as-is with no length prefix. The zero-padded 32-byte
                // array from CoMoRequestFactory.EncryptPasskey therefore fixes this field's size.
                bw.Write(passkeyRequest.Passkey); // 32 bytes
                bw.Write(passkeyRequest.LockoutTime); // always 0x00000000
                return ms.ToArray();
            }
        }

        internal static byte[] StringToBytes(string str, int length, string defaultValue = "-")
        {
            // Null and empty both fall back to defaultValue.
            if (String.IsNullOrEmpty(str))
            {
                str = defaultValue;
            }
            byte[] result = new byte[length];
            var strBytes = Encoding.UTF8.GetBytes(str);

            // Longer input is cut at length bytes, which can split a multi-byte UTF-8 character;
            // shorter input leaves the rest zero. Example: "ab" with length 4 gives 61 62 00 00.
            Array.Copy(strBytes, 0, result, 0, Math.Min(strBytes.Length, length));

            return result;
        }
    }
}
