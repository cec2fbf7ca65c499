/*
 * Serializes a nameplate in the field order BuildNameplate reads, writing the motor-type byte only
 * for firmware 2.1 or later. It then appends a checksum over the preceding bytes. The checksum
 * covers the first nameplateSize - 2 bytes written, so GetNameplateSize must match the layout for
 * that version.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Utils
{
    internal class PumpSensorEncoder
    {
        internal static byte[] EncodeWriteNameplateRaw(PumpSensorNameplate nameplate, string firmwareVersion)
        {
            int nameplateSize = SensorParameters.GetNameplateSize(firmwareVersion);

            using (MemoryStream memoryStream = new MemoryStream(nameplateSize))
            using (BinaryWriter writer = new BinaryWriter(memoryStream))
            {
                writer.Write((byte) nameplate.Type);
                writer.Write(GetBytesFrom(nameplate.Model, 20));
                if (Version.Parse(firmwareVersion) >= Version.Parse("2.1"))
                {
                    writer.Write((byte) nameplate.MotorType);
                }
                writer.Write(nameplate.Voltage.ToLittleEndian());
                writer.Write(nameplate.Speed.ToLittleEndian());
                writer.Write(nameplate.Frequency.ToLittleEndian());
                writer.Write(nameplate.Current.ToLittleEndian());
                writer.Write(nameplate.Power.ToLittleEndian());
                writer.Write(nameplate.NumberOfBlades);
                writer.Write(nameplate.RatedFlow.ToLittleEndian());
                writer.Write(nameplate.MaximumPressure.ToLittleEndian());
                writer.Write(nameplate.MaximumFluidTempreture.ToLittleEndian());
                writer.Write(nameplate.HeadPressure.ToLittleEndian());
                // ToArray reads what has been written so far; Take cuts it to nameplateSize - 2
                // bytes.
                var checksum = SensorUtils.ComputeChecksum(memoryStream.ToArray().Take(nameplateSize - 2).ToArray());
                writer.Write(checksum.ToLittleEndian());

                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Encodes s as UTF-8, then truncates it or pads it with zeros to exactly length bytes.
        /// "ABC" with length 20 gives 3 bytes and 17 zeros. Truncation can split a multi-byte
        /// character, and a null s makes GetBytes throw.
        /// </summary>
        private static byte[] GetBytesFrom(string s, int length)
        {
            byte[] bytes = new byte[length];
            byte[] s0 = Encoding.UTF8.GetBytes(s);
            Array.Copy(s0, 0, bytes, 0, Math.Min(s0.Length, length));
            return bytes;
        }
    }
}
