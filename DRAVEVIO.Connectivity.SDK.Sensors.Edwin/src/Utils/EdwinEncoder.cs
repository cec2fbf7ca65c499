/*
 * Builds the byte payloads written to the sensor: nameplate, settings, pass key, clock time and
 * firmware file size. Each method wraps a MemoryStream around a new zeroed array of the payload's
 * size and writes fields in order with a BinaryWriter. Values pass through ToLittleEndian,
 * mirroring the read order in EdwinDecoder. A stream built on a fixed array cannot grow, so
 * ToArray returns the full array length and any unwritten tail stays zero, while writing past the
 * end throws NotSupportedException.
 */
#pragma warning disable 1591
using System;
using System.IO;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils
{
    internal class EdwinEncoder
    {
        internal static byte[] EncodeWriteNameplate(EdwinNameplate nameplate)
        {
            // 128 bytes, exactly the sum of the fields written below, which is also what
            // BuildNameplate reads.
            using (var memoryStream = new MemoryStream(new byte[128]))
            using (var writer = new BinaryWriter(memoryStream))
            {
                writer.Write(nameplate.NameplateModificationTimestamp.ToLittleEndian());
                writer.Write(nameplate.SensorManufacturingTimestamp.ToLittleEndian());
                writer.Write(nameplate.SensorRegistrationTimestamp.ToLittleEndian());
                writer.Write(nameplate.SensorActivationTimestamp.ToLittleEndian());
                writer.Write(nameplate.SensorSerialNumber.ToLittleEndian());
                writer.Write(nameplate.Reserved.ToLittleEndian());
                writer.Write(nameplate.SensorPartNumber.ToLittleEndian());
                writer.Write(nameplate.SensorReplacedSerialNumber.ToLittleEndian());
                // The description always takes 64 bytes, padded with zeros or cut by GetBytesFrom.
                writer.Write(GetBytesFrom(nameplate.SensorDescription, 64));
                writer.Write(nameplate.BearingManufacturingTimestamp.ToLittleEndian());
                writer.Write(nameplate.BearingSerialNumber.ToLittleEndian());
                writer.Write(nameplate.BearingPartNumber.ToLittleEndian());
                writer.Write(nameplate.BearingNominalSpeed.ToLittleEndian());
                writer.Write(nameplate.LocationLongitude.ToLittleEndian());
                writer.Write(nameplate.LocationLatitude.ToLittleEndian());
                // The address always takes 6 bytes, all zero when EncodeSensorAddress cannot parse
                // it.
                writer.Write(EncodeSensorAddress(nameplate.SensorAddress, 6));
                writer.Write(nameplate.Index.ToLittleEndian());
                
                return memoryStream.ToArray();
            }
        }

        internal static byte[] EncodePasskey(ushort passKey)
        {
            using (var memoryStream = new MemoryStream(new byte[2]))
            using (var writer = new BinaryWriter(memoryStream))
            {
                writer.Write(passKey.ToLittleEndian());
                return memoryStream.ToArray();
            }
        }

        internal static byte[] EncodeRtc(long time)
        {
            using (var memoryStream = new MemoryStream(new byte[4]))
            using (var writer = new BinaryWriter(memoryStream))
            {
                // The cast to uint keeps only the low 32 bits in the default unchecked context, so
                // 4294967301 (2^32 + 5) is sent as 5.
                writer.Write(((uint)time).ToLittleEndian());
                return memoryStream.ToArray();
            }
        }

        internal static byte[] EncodeFirmwareFileSize(int firmwareFileSize)
        {
            using (var memoryStream = new MemoryStream(new byte[4]))
            using (var writer = new BinaryWriter(memoryStream))
            {
                writer.Write(firmwareFileSize.ToLittleEndian());
                return memoryStream.ToArray();
            }
        }

        private static byte[] GetBytesFrom(string s, int length)
        {
            // Encodes s as UTF-8 into a zero-filled array of exactly length bytes. Null counts as
            // empty and gives all zeros. A 3-byte text fills the first 3 bytes and leaves the rest
            // zero, and longer text is cut at length bytes.
            var data = new byte[length];
            var utf8Data = System.Text.Encoding.UTF8.GetBytes(s ?? string.Empty);
            Array.Copy(utf8Data, 0, data, 0, Math.Min(utf8Data.Length, length));
            return data;
        }

        private static byte[] EncodeSensorAddress(string sensorAddress, int length)
        {
            // Parses a colon-separated hex address into length bytes and passes them through
            // GetReversedBytes, the same call DecodeSensorAddress applies before formatting. A
            // null address, or one that does not split into exactly length parts, gives all zero
            // bytes. A part that is not hex, or is above FF, makes Convert.ToByte throw.
            var array = new byte[length];

            if (sensorAddress != null)
            {
                var bytes = sensorAddress.Split(':');
                if (bytes.Length == length)
                {
                    for (var i = 0; i < bytes.Length; i++)
                    {
                        array[i] = Convert.ToByte(bytes[i], 16);
                    }
                }
            }

            return array.GetReversedBytes();
        }

        internal static byte[] EncodeSettings(EdwinSettings settings)
        {
            // 32 bytes: six UInt32 and four UInt16 fields, the layout BuildSettings reads.
            using (var memoryStream = new MemoryStream(new byte[32]))
            using (var writer = new BinaryWriter(memoryStream))
            {
                writer.Write(settings.Speed.ToLittleEndian());
                writer.Write(settings.NoOfRollers.ToLittleEndian());
                writer.Write(settings.RollerDiameter.ToLittleEndian());
                writer.Write(settings.CupAngle.ToLittleEndian());
                writer.Write(settings.PitchDiameter.ToLittleEndian());
                writer.Write(settings.FFTSettings.ToLittleEndian());
                writer.Write(settings.Range.ToLittleEndian());
                writer.Write(settings.MeasFreq.ToLittleEndian());
                writer.Write(settings.SampleRate.ToLittleEndian());
                writer.Write(settings.Flags.ToLittleEndian());

                return memoryStream.ToArray();
            }
        }
    }
}
#pragma warning restore 1591
