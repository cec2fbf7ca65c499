/*
 * Serializes a CoMoPumpNameplate in the same field order that CoMoPumpDecoder.BuildNameplate
 * reads, ending with a checksum over the preceding bytes.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using System.IO;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils
{
    internal class CoMoPumpEncoder
    {
        internal static byte[] EncodeNameplate(CoMoPumpNameplate nameplate)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write((byte)nameplate.Type);
                // The model is passed to CoMoEncoder.StringToBytes with a length of 20 and "-", so
                // it fills the same 20-byte slot the decoder reads.
                writer.Write(CoMoEncoder.StringToBytes(nameplate.Model, 20, "-"));
                writer.Write((byte)nameplate.MotorType);
                writer.Write(nameplate.Voltage.ToLittleEndian());
                writer.Write(nameplate.Speed.ToLittleEndian());
                writer.Write(nameplate.Frequency.ToLittleEndian());
                writer.Write(nameplate.Current.ToLittleEndian());
                writer.Write(nameplate.Power.ToLittleEndian());
                writer.Write(nameplate.NoOfBlades);
                writer.Write(nameplate.RatedFlow.ToLittleEndian());
                writer.Write(nameplate.MaxPressure.ToLittleEndian());
                writer.Write(nameplate.MaxFluidTemp.ToLittleEndian());
                writer.Write(nameplate.HeadPressure.ToLittleEndian());
                // The checksum covers the bytes written so far, which are all the fields above,
                // and is appended last, where the decoder reads its CRC field.
                writer.Write(CoMoSensorUtils.ComputeChecksum(stream.ToArray()).ToLittleEndian());
                return stream.ToArray();
            }
        }
    }
}
