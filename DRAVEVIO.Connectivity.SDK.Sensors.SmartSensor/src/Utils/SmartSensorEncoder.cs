/*
 * Serializes nameplate and tag configuration models into the byte layouts written to the sensor,
 * each ending in a CRC from SensorUtils.ComputeChecksum over every byte written before it. Fields
 * go out in a fixed order, with strings padded or cut to fixed widths, so the order of the Write
 * calls is the format itself: moving or dropping one shifts every later field. DecodeAid turns a
 * Base64 string into raw bytes and throws FormatException on invalid input.
 */
using System.IO;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils
{
    internal class SmartSensorEncoder
    {
        /// <summary>
        /// Layout: motor name (40 bytes) and serial number (20), a flags byte, the six values of
        /// each of the three motor configs in turn, each bearing name (10 bytes) followed by its
        /// three frequencies, then the CRC. The strings go through StringToBytes with a fixed width
        /// and "-" as the filler argument. MotorConfig1 to MotorConfig3 are read without null
        /// checks, so all three must be set.
        /// </summary>
        internal static byte[] EncodeNameplate(SmartSensorNameplate nameplate)
        {
            using (var ms = new MemoryStream())
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write(StringUtils.StringToBytes(nameplate.MotorName, 40, "-"));
                    binWriter.Write(StringUtils.StringToBytes(nameplate.SerialNumber, 20, "-"));
                    // Outlet voltage and both connection flags are the nameplate's selected
                    // configuration, retrofit and editable values, so a round trip keeps them.
                    byte line1OutletVoltage = nameplate.SelectedMotorConfig;
                    bool line4LStar = nameplate.Retrofit == 1;
                    bool line4LDelta = nameplate.Editable == 1;
                    // Bit 0 holds retrofit, bit 1 editable, bits 2 to 3 the selected config and
                    // bits 4 to 7 the motor type. Selected config 2, retrofit 1, editable 0 and
                    // type 3 give 1 + 8 + 48 = 0x39.
                    byte line4 = 0;
                    ByteUtils.SetBitValue(ref line4, 0, line4LStar);
                    ByteUtils.SetBitValue(ref line4, 1, line4LDelta);
                    ByteUtils.SetBitsValue(ref line4, 2, 2, line1OutletVoltage);
                    ByteUtils.SetBitsValue(ref line4, 4, 4, (byte) nameplate.MotorType);

                    binWriter.Write(line4);
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig1.Power));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig1.LineFrequency));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig1.Voltage));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig1.Current));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig1.Speed));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig1.PowerFactor));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig2.Power));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig2.LineFrequency));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig2.Voltage));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig2.Current));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig2.Speed));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig2.PowerFactor));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig3.Power));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig3.LineFrequency));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig3.Voltage));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig3.Current));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig3.Speed));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.MotorConfig3.PowerFactor));
                    binWriter.Write(StringUtils.StringToBytes(nameplate.DsBearing, 10, "-"));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.DsBpfo));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.DsBpfi));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.DsBsf));
                    binWriter.Write(StringUtils.StringToBytes(nameplate.NdsBearing, 10, "-"));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.NdsBpfo));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.NdsBpfi));
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplate.NdsBsf));

                    // At this point ToArray returns every byte written so far, so the CRC covers
                    // all fields except itself.
                    binWriter.Write(ByteUtils.ToLittleEndian(SensorUtils.ComputeChecksum(ms.ToArray())));
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// The block's length depends on the firmware string: a version of 9.0 or later adds
        /// MagZcStartStop after the three thresholds, and the device reads every later field at an
        /// offset that depends on it.
        /// </summary>
        internal static byte[] EncodeWriteTagConfig(SmartSensorTagConfig config, string firmwareVersion)
        {
            using (var ms = new MemoryStream())
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    // Bits 0 to 2 hold MagRepXY, bits 3 to 5 MagRepZ and bit 6 DbgLed, each masked
                    // to its field: XY 5, Z 2 and LED 1 give 0x05 | 0x10 | 0x40 = 0x55.
                    byte magRepXyz = 0;
                    magRepXyz =  (byte) (config.MagRepXY & 0x7);
                    magRepXyz |= (byte)((config.MagRepZ << 3) & 0x38);
                    magRepXyz |= (byte)((config.DbgLed << 6) & 0x40);
                    binWriter.Write(magRepXyz);
                    binWriter.Write(config.MagRmsThX);
                    binWriter.Write(config.MagRmsThY);
                    binWriter.Write(config.MagRmsThZ);

                    var ver = firmwareVersion?.ToVersion();
                    if(ver >= "9.0".ToVersion())
                    {
                        binWriter.Write(config.MagZcStartStop);
                    }
                    
                    // Range goes in the high nibble and frequency in the low one: range 2 and
                    // frequency 5 give 0x25.
                    binWriter.Write((byte)(((config.AccSampRange << 4) & 0xf0) | (config.AccSampFreq & 0x0f)));

                    binWriter.Write(ByteUtils.ToLittleEndian(config.BleAdvInterval));

                    // Bit 0 is LED enable, BleMode starts at bit 1, the on-time takes bits 2 to 16
                    // and the off-time bits 17 to 31, each time keeping only 15 bits. An on-time
                    // of 10 and an off-time of 20 give 0x28 and 0x280000. BleMode is not masked,
                    // so it must be 0 or 1 to stay clear of bit 2.
                    int bpcMode = 0;
                    bpcMode =  (config.BleOnTime << 2) & 0x01FFFC;
                    bpcMode |= (int)((config.BleOffTime << 17) & 0xFFfe0000);
                    bpcMode |= (config.BleMode << 1);
                    bpcMode |= config.BleLedEn;
                    binWriter.Write(ByteUtils.ToLittleEndian(bpcMode));

                    binWriter.Write(ByteUtils.ToLittleEndian(config.TrendInterval));
                    // Only the low 16 bits of each counter are sent, so larger counts wrap.
                    binWriter.Write(ByteUtils.ToLittleEndian((short) (0xFFFF & config.TagUptimeCount)));
                    binWriter.Write(ByteUtils.ToLittleEndian((short) (0xFFFF & config.TagLifetimeCount)));
                    // The CRC covers every byte above, including the field that depends on the
                    // version.
                    binWriter.Write(ByteUtils.ToLittleEndian(SensorUtils.ComputeChecksum(ms.ToArray())));

                    return ms.ToArray();
                }
            }
        }

        internal static byte[] DecodeAid(string data)
        {
            return System.Convert.FromBase64String(data);
        }
    }
}
