using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using System.IO;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils
{
    internal class CoMoMotorEncoder
    {
        /// <summary>
        /// Encode a given nameplate as an array of bytes
        /// </summary>
        /// <param name="nameplate">A CoMo motor nameplate object</param>
        /// <returns>An array of bytes representing the nameplate</returns>
        internal static byte[] EncodeNameplate(CoMoMotorNameplate nameplate)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new BinaryWriter(stream))
                {
                    // Name Plate Motor Name (40 Bytes)
                    writer.Write(CoMoEncoder.StringToBytes(nameplate.MotorName, 40, "-"));

                    // Name Plate Motor Serial Number  (20 Bytes)
                    writer.Write(CoMoEncoder.StringToBytes(nameplate.SerialNumber, 20, "-"));

                    // Name Plate Retro Fit and Selectec Motor Configuration (1 Byte)
                    //Bits 0,1: Retrofit and Editable Parameters
                    //Bits 2,3: Selected motor config
                    //Bits 4-7: Selected motor type
                    byte editable = nameplate.SelectedMotorConfig;
                    // The retrofit bit, the editable bit and the selected configuration are
                    // written as the nameplate holds them, so a round trip keeps them.
                    bool retrofit = nameplate.Retrofit == 1;
                    bool editableB = nameplate.Editable == 1;
                    byte motorConfigByte = 0x00;
                    ByteUtils.SetBitValue(ref motorConfigByte, 0, retrofit);
                    ByteUtils.SetBitValue(ref motorConfigByte, 1, editableB);
                    ByteUtils.SetBitsValue(ref motorConfigByte, 2, 2, editable);
                    // Only the low four bits of MotorType fit in this field.
                    ByteUtils.SetBitsValue(ref motorConfigByte, 4, 4, (byte)nameplate.MotorType);
                    writer.Write(motorConfigByte);
                    
                    // Name Plate Motor 70 subscribed configuration (24 Bytes)
                    writer.Write(nameplate.MotorConfig1.Power.ToLittleEndian());
                    // The float writes follow the same order as the decoder's reads, at 4 bytes
                    // each. MotorConfig1, MotorConfig2 and MotorConfig3 must all be non-null, or a
                    // NullReferenceException is thrown.
                    writer.Write(nameplate.MotorConfig1.LineFrequency.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig1.Voltage.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig1.Current.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig1.Speed.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig1.PowerFactor.ToLittleEndian());
                      
                    // Name Plate Motor 72 subscribed configuration (24 Bytes)
                    writer.Write(nameplate.MotorConfig2.Power.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig2.LineFrequency.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig2.Voltage.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig2.Current.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig2.Speed.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig2.PowerFactor.ToLittleEndian());
                      
                    // Name Plate Motor 74 subscribed configuration (24 Bytes)
                    writer.Write(nameplate.MotorConfig3.Power.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig3.LineFrequency.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig3.Voltage.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig3.Current.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig3.Speed.ToLittleEndian());
                    writer.Write(nameplate.MotorConfig3.PowerFactor.ToLittleEndian());
                      
                    // Name Plate Bearing DS Name (10 Bytes)
                    writer.Write(CoMoEncoder.StringToBytes(nameplate.DsBearing, 10, "-"));
                      
                    // Name Plate Bearing DS BPFO (4 Bytes)
                    writer.Write(nameplate.DsBpfo.ToLittleEndian());
                      
                    // Name Plate Bearing DS BPFI (4 Bytes)
                    writer.Write(nameplate.DsBpfi.ToLittleEndian());

                    // Name Plate Bearing DS BSF (4 Bytes)
                    writer.Write(nameplate.DsBsf.ToLittleEndian());

                    // Name Plate Bearing NDS Name (10 Bytes)
                    writer.Write(CoMoEncoder.StringToBytes(nameplate.NdsBearing, 10, "-"));

                    // Name Plate Bearing NDS BPFO (4 Bytes)
                    writer.Write(nameplate.NdsBpfo.ToLittleEndian());

                    // Name Plate Bearing NDS BPFI (4 Bytes)
                    writer.Write(nameplate.NdsBpfi.ToLittleEndian());

                    // Name Plate Bearing NDS BSF (4 Bytes)
                    writer.Write(nameplate.NdsBsf.ToLittleEndian());

                    // Name Plate CRC (2 Bytes) [Last value in array of bytes]
                    writer.Write(CoMoSensorUtils.ComputeChecksum(stream.ToArray()).ToLittleEndian());
                }
                // The checksum is computed over everything written before it, which is 177 bytes.
                // The returned array then holds 179 bytes, with the CRC last. Any field added or
                // moved before the CRC changes both the checksum input and the layout the decoder
                // expects.
                return stream.ToArray();
            }
        }
    }
}
