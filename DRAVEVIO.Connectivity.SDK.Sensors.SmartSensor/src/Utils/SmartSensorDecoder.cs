/*
 * Turns raw byte payloads from a smart sensor into values and model objects. Small helpers split
 * single header bytes into bit fields or copy fixed-size slices. The Build methods read a record
 * field by field through a BinaryReader over a MemoryStream, so the order of the reads is the byte
 * layout. Firmware version strings choose branches that add or resize fields. BuildTrend passes
 * its reader on to BuildTrendSpeed, BuildTrendTimeIndex and BuildTrendExtendedKPIs in the order
 * their fields appear, so the shared stream position links those calls. No method here catches
 * exceptions, so a payload that is too short surfaces as an exception from the reader or from
 * Array.Copy.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state and may come in any order.
    /// </summary>
    internal class SmartSensorDecoder
    {
        /// <summary>
        /// Gets the response header Command.
        /// </summary>
        /// <param name="rxHeader">The rx header.</param>
        /// <returns>System.Byte.</returns>
        internal static byte DecodeResponseHeaderCommand(byte rxHeader)
        {
            // The top three bits hold the command and the low five the subcommand: for 0xA3 (1010
            // 0011) this returns 5 and DecodeResponseSubcommandCommand returns 3.
            return (byte)((rxHeader & 0b11100000) >> 5 & 0b111);
        }

        /// <summary>
        /// Gets the response header subcommand.
        /// </summary>
        /// <param name="rxHeader">The rx header.</param>
        /// <returns>System.Byte.</returns>
        internal static byte DecodeResponseSubcommandCommand(byte rxHeader)
        {
            // Masks the low five bits, so the result is always 0–31.
            return (byte)((rxHeader & 0b11111));
        }

        /// <summary>
        /// Gets the authentication status.
        /// </summary>
        /// <param name="rxAuthHeader">The rx authentication header.</param>
        /// <returns>System.Byte.</returns>
        internal static byte DecodeAuthStatus(byte rxAuthHeader)
        {
            // Bit 7 alone is the status, so the result is 0 or 1; DecodeAuthReason takes the other
            // seven bits (0–127) of the same byte.
            return (byte)((rxAuthHeader & 0b10000000) >> 7);
        }

        /// <summary>
        /// Gets the authentication reason.
        /// </summary>
        /// <param name="rxAuthHeader">The rx authentication header.</param>
        /// <returns>System.Byte.</returns>
        internal static byte DecodeAuthReason(byte rxAuthHeader)
        {
            return (byte)(rxAuthHeader & 0b1111111);
        }

        /// <summary>
        /// Decodes the sens information.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>System.Byte[].</returns>
        internal static byte[] DecodeSensorInfo(byte[] source)
        {
            // The result is always 16 bytes; a shorter source leaves the tail zero-filled, and a
            // source longer than 16 makes Array.Copy throw ArgumentException.
            var sensInfo = new byte[16];
            Array.Copy(source, 0, sensInfo, 0, source.Length);
            return sensInfo;
        }

        /// <summary>
        /// Gets the uid.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>System.Int64.</returns>
        internal static long DecodeUid(byte[] source)
        {
            var uid = new byte[8];
            // Needs at least 8 source bytes, otherwise Array.Copy throws; any extra bytes are
            // ignored.
            Array.Copy(source, uid, 8);
            // BitConverter uses the machine's byte order here, not ByteUtils, so the bytes are not
            // explicitly reordered.
            return BitConverter.ToInt64(uid, 0);
        }

        /// <summary>
        /// Gets the MAC.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>System.String.</returns>
        internal static string DecodeMac(byte[] source)
        {
            // BitConverter.ToString writes uppercase hex pairs joined by hyphens, which are
            // swapped for colons: bytes 01 AB become "01:AB". Fewer than six bytes give a shorter
            // string instead of an error.
            return BitConverter.ToString(source.Take(6).ToArray()).Replace("-", ":");
        }

        /// <summary>
        /// Gets the firmware.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>System.String.</returns>
        internal static string DecodeFirmware(byte[] source)
        {
            var firmware = new byte[15];
            // Takes exactly the first 15 bytes; a shorter source throws, and sanitising the string
            // is left to StringUtils.
            Array.Copy(source, firmware, 15);
            return StringUtils.ToSanitizedString(firmware);
        }

        /// <summary>
        /// Gets the response data size.
        /// </summary>
        /// <param name="rxMsb">The rx MSB.</param>
        /// <param name="rxLsb">The rx LSB.</param>
        /// <returns>System.Int16.</returns>
        internal static short DecodeDataSize(byte rxMsb, byte rxLsb)
        {
            // rxMsb ends up in the low byte of the result and only the low five bits of rxLsb in
            // the high byte, so the size stays in 0–8191.
            var dataSizeMsb = (ushort)(255 & rxMsb);
            var dataSizeLsb = (ushort)(31 & rxLsb);

            // Example: rxMsb 0x10 and rxLsb 0x02 give 0x10 | 0x200 = 0x210, which is 528.
            return (short)(dataSizeMsb | (dataSizeLsb << 8));
        }

        /// <summary>
        /// Decodes the battery voltage.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>System.Nullable&lt;System.Single&gt;.</returns>
        internal static float? DecodeBatteryVoltage(byte[][] data)
        {
            // Stays null when the averaged reading is 65535, so callers must handle a missing
            // voltage.
            float? batteryVoltage = null;

            var valueRaw = 0;

            // Each inner array is turned into one integer by ByteUtils and summed, so the result
            // is an average over all readings.
            for (var i = 0; i < data.Length; i++)
            {
                valueRaw += ByteUtils.ToLittleEndian(data[i]);
            }

            // Integer division truncates, and an empty outer array throws DivideByZeroException
            // here.
            valueRaw /= data.Length;

            //12 bits of battery voltage, set all 4 bits MSB to zero ( n & 0b0000111111111111 )
            if (valueRaw != 65535)
            {
                // Keeps the low 12 bits, 0–4095, before scaling.
                valueRaw = valueRaw & 0b0000111111111111;
                // Example: a raw 2048 gives 2048 * 2.5 / 2048 = 2.5, and the largest 12-bit value
                // 4095 gives about 5.0.
                batteryVoltage = ((valueRaw * 2.5f) / 2048f);
            }

            return batteryVoltage;
        }

        /// <summary>
        /// Builds the motor nameplate.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>SmartSensorNameplate.</returns>
        internal static SmartSensorNameplate BuildNameplate(byte[] data)
        {
            var nameplate = new SmartSensorNameplate();

            // The reads below fix the layout at 179 bytes: 40 name, 20 serial, 1 flag byte, three
            // configs of six 4-byte floats, two bearing blocks of 10 text bytes plus three floats,
            // and a 2-byte CRC.
            using (var memStreamNameplate = new MemoryStream(data))
            using (var brData = new BinaryReader(memStreamNameplate))
            {
                nameplate.MotorName = StringUtils.ToSanitizedString(brData.ReadBytes(40));
                nameplate.SerialNumber = StringUtils.ToSanitizedString(brData.ReadBytes(20));

                // One byte packs several fields: bit 0 and bit 1 are single flags, and the rest is
                // split through GetBitsValue with the arguments shown.
                var rawData = brData.ReadByte();
                nameplate.Retrofit = ByteUtils.GetBitValue(rawData, 0);
                nameplate.Editable = ByteUtils.GetBitValue(rawData, 1);
                nameplate.SelectedMotorConfig = ByteUtils.GetBitsValue(rawData, 2, 2);
                nameplate.MotorType = (MotorType)ByteUtils.GetBitsValue(rawData, 4, 4);

                // The three configs share one layout and are read back to back, so their order and
                // each one's field order must match the payload.
                nameplate.MotorConfig1 = new SmartSensorMotorConfig
                {
                    Power = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    LineFrequency = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    Voltage = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    Current = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    Speed = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    PowerFactor = ByteUtils.ToLittleEndian(brData.ReadSingle())
                };

                nameplate.MotorConfig2 = new SmartSensorMotorConfig
                {
                    Power = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    LineFrequency = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    Voltage = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    Current = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    Speed = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    PowerFactor = ByteUtils.ToLittleEndian(brData.ReadSingle())
                };

                nameplate.MotorConfig3 = new SmartSensorMotorConfig
                {
                    Power = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    LineFrequency = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    Voltage = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    Current = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    Speed = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                    PowerFactor = ByteUtils.ToLittleEndian(brData.ReadSingle())
                };

                nameplate.DsBearing = StringUtils.ToSanitizedString(brData.ReadBytes(10));
                nameplate.DsBpfo = ByteUtils.ToLittleEndian(brData.ReadSingle());
                nameplate.DsBpfi = ByteUtils.ToLittleEndian(brData.ReadSingle());
                nameplate.DsBsf = ByteUtils.ToLittleEndian(brData.ReadSingle());

                nameplate.NdsBearing = StringUtils.ToSanitizedString(brData.ReadBytes(10));
                nameplate.NdsBpfo = ByteUtils.ToLittleEndian(brData.ReadSingle());
                nameplate.NdsBpfi = ByteUtils.ToLittleEndian(brData.ReadSingle());
                nameplate.NdsBsf = ByteUtils.ToLittleEndian(brData.ReadSingle());

                // The CRC is only stored here; nothing in this method checks it.
                nameplate.Crc = ByteUtils.ToLittleEndian(brData.ReadUInt16());
            }

            return nameplate;
        }

        /// <summary>
        /// Builds the cumulative.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>SmartSensorCumulative.</returns>
        internal static SmartSensorCumulative BuildCumulative(byte[] data)
        {
            var cumulative = new SmartSensorCumulative();

            // Reads 16 bytes in total: a float, two 16-bit counters, two status bytes, a 32-bit
            // start time and a 2-byte CRC.
            using (var memStreamCumulative = new MemoryStream(data))
            using (var brData = new BinaryReader(memStreamCumulative))
            {
                cumulative.TotalPowerConsumed = ByteUtils.ToLittleEndian(brData.ReadSingle());
                cumulative.OperatingTime = ByteUtils.ToLittleEndian(brData.ReadUInt16());
                cumulative.NumberOfStarts = ByteUtils.ToLittleEndian(brData.ReadUInt16());
                cumulative.MotorStatus = brData.ReadByte();
                cumulative.PreviousMotorStatus = brData.ReadByte();
                cumulative.StartTimeSeconds = ByteUtils.ToLittleEndian(brData.ReadUInt32());
                cumulative.Crc = ByteUtils.ToLittleEndian(brData.ReadUInt16());
                // The timestamp is the moment of decoding in UTC, not a value taken from the
                // payload.
                cumulative.Timestamp = DateTime.UtcNow;
            }

            return cumulative;
        }

        /// <summary>
        /// Builds the trend.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="smartSensorMotorConfig">The smart sensor motor configuration.</param>
        /// <param name="firmwareVersion">The firmware version.</param>
        /// <returns>SmartSensorTrend.</returns>
        internal static SmartSensorTrend BuildTrend(byte[] data, SmartSensorMotorConfig smartSensorMotorConfig, string firmwareVersion)
        {
            // Exclude CRC to compute checksum
            var trendWithoutCrc = data.Take(data.Length - SmartSensorConstants.ResponseCrcLength).ToArray();
            // The CRC-free slice above feeds the checksum below, which is stored beside the CRC
            // read from the payload so callers can compare the two.
            var trend = new SmartSensorTrend();

            using (var memStreamTrend = new MemoryStream(data))
            using (var brData = new BinaryReader(memStreamTrend))
            {
                // The fixed part comes first: a 4-byte timestamp, three 16-bit accelerations and a
                // 16-bit temperature, 12 bytes in all.
                trend.TimestampSeconds = ByteUtils.ToLittleEndian(brData.ReadInt32());

                // Each raw count is scaled by 32 * 9810 / 8192000; for example a raw 256 gives
                // 9.81, and negative counts keep their sign.
                trend.AccelerationX = ByteUtils.ToLittleEndian(brData.ReadInt16()) * 32f * 9810f / 8192000f;
                trend.AccelerationY = ByteUtils.ToLittleEndian(brData.ReadInt16()) * 32f * 9810f / 8192000f;
                trend.AccelerationZ = ByteUtils.ToLittleEndian(brData.ReadInt16()) * 32f * 9810f / 8192000f;

                // The mask widens the 16-bit reading to an int in 0–65535, so a reading with the
                // top bit set is not treated as negative.
                var skinTemperatureRaw = ByteUtils.ToLittleEndian(brData.ReadInt16()) & 0xffff;
                // Example: a raw 32768 gives 175.72 * 0.5 - 46.85, about 41.01.
                trend.SkinTemperature = (175.72f * skinTemperatureRaw / 65536) - 46.85f;

                trend.LineFrequency = ByteUtils.ToLittleEndian(brData.ReadSingle());
                // The speed takes 3 or 4 bytes depending on firmware, so every later field is read
                // at a position set by the firmware version.
                BuildTrendSpeed(brData, trend, firmwareVersion);

                trend.BrokenRotor = ByteUtils.ToLittleEndian(brData.ReadUInt16());
                trend.Eccentricity = ByteUtils.ToLittleEndian(brData.ReadUInt16());
                trend.CurrentX = brData.ReadByte();
                trend.CurrentY = brData.ReadByte();
                trend.CurrentZ = brData.ReadByte();

                // These two helpers must run in this order, after the current bytes and before the
                // CRC, because they consume the next bytes of the same reader.
                BuildTrendTimeIndex(brData, trend, firmwareVersion);
                BuildTrendExtendedKPIs(brData, trend, firmwareVersion);

                // The CRC read here sits after whatever the firmware-dependent blocks consumed.
                trend.Crc = ByteUtils.ToLittleEndian(brData.ReadUInt16());

                // Computed over every byte except the trailing ResponseCrcLength bytes, which the
                // slice at the top of the method removed.
                trend.CrcCopy = SensorUtils.ComputeChecksum(trendWithoutCrc);
                // Slip compares RunningSpeed (rpm, turned back into revolutions per second) with
                // the line frequency, and the power, overload and health values are derived from
                // it in turn, so this order must be kept.
                trend.OperatingSlip = SensorUtils.GetOperatingSlip(trend.LineFrequency, trend.RunningSpeed / SmartSensorConstants.SecondsToMinutesCoefficient);
                // Input power uses the caller's motor config together with the slip, and Overload
                // and Health below reuse the values already stored on the trend.
                trend.InputPower = SensorUtils.GetOperatingPower(smartSensorMotorConfig, trend.OperatingSlip);
                trend.Overload = SensorUtils.GetOverload(trend.InputPower, smartSensorMotorConfig);
                trend.Health = SensorUtils.GetHealth(trend);
            }

            return trend;
        }

        /// <summary>
        /// Builds the trend speed.
        /// Firmware before 9.0 returns the speed per second; from 9.0 on the speed is followed by a byte holding the closeness, quality and direction bits
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="trend">The trend.</param>
        /// <param name="firmwareVersion">The firmware version.</param>
        internal static void BuildTrendSpeed (BinaryReader reader, SmartSensorTrend trend, string firmwareVersion)
        {
            // From 9.0 on, speed is a 16-bit integer stored as read, followed by a flag byte, 3
            // bytes in all; older firmware sends one 4-byte float.
            if (StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("9.0"))
            {
                trend.RunningSpeed = ByteUtils.ToLittleEndian(reader.ReadInt16());
                var rawSpeedData = reader.ReadByte();
                // Bit 0 is closeness, bit 3 direction, and the bits between go through
                // GetBitsValue as quality.
                trend.SpeedCloseness = ByteUtils.GetBit(rawSpeedData, 0);
                trend.SpeedQuality = ByteUtils.GetBitsValue(rawSpeedData, 1, 2);
                trend.SpeedDirection = ByteUtils.GetBit(rawSpeedData, 3);
            }
            else
            {
                var runningSpeed = ByteUtils.ToLittleEndian(reader.ReadSingle());
                // A value of -1 is passed through unchanged, so callers can still detect it; any
                // other value is multiplied by the coefficient that BuildTrend later divides by
                // for the slip.
                trend.RunningSpeed = runningSpeed == -1 ? runningSpeed : runningSpeed * SmartSensorConstants.SecondsToMinutesCoefficient;
            }
        }

        /// <summary>
        /// Builds the time index data.
        /// Separate the 24 bits array into single values
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="trend">The trend.</param>
        /// <param name="firmwareVersion">The firmware version.</param>
        internal static void BuildTrendTimeIndex(BinaryReader reader, SmartSensorTrend trend, string firmwareVersion)
        {
            // Before 8.5 no bytes are read and TimeIndexData is left untouched, so the following
            // KPI block starts 3 bytes earlier.
            if (StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("8.5"))
            {
                // Three bytes become 24 bits, each byte most significant bit first.
                var data = reader.ReadBytes(3)
                    .SelectMany(GetBits)
                    .ToArray();

                // After the reverse, index 0 is the lowest bit of the third byte and index 23 the
                // top bit of the first: bytes 80 00 01 give a 1 at both index 0 and index 23 and
                // zeros elsewhere.
                Array.Reverse(data);

                trend.TimeIndexData = data;
            }
        }

        /// <summary>
        /// Gets the individual 8 bits of an input value.
        /// </summary>
        /// <param name="value">The input value.</param>
        /// <returns>A collection of individual bits.</returns>
        private static IEnumerable<int> GetBits(byte value)
        {
            // Yields exactly eight values, each 0 or 1, starting with bit 7; as an iterator it
            // runs only when SelectMany enumerates it.
            for (var i = 0; i < 8; i++)
            {
                // Testing 0x80 after each left shift walks the bits from highest to lowest.
                yield return ((value & 0x80) == 0 ? 0 : 1);

                // The compound shift converts back to byte, so bits pushed past bit 7 are dropped.
                value <<= 1;
            }
        }

        /// <summary>
        /// Builds the extended trend KPIs.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="trend">The trend.</param>
        /// <param name="firmwareVersion">The firmware version.</param>
        internal static void BuildTrendExtendedKPIs(BinaryReader reader, SmartSensorTrend trend, string firmwareVersion)
        {
            // Below 8.7 nothing is read and HasExtendedKPI stays at its default, so callers should
            // check that flag before using these values.
            if (StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("8.7"))
            {
                // Fifteen single-byte values follow, five per axis in X, Y, Z order.
                trend.KPIHarmonicsX1 = reader.ReadByte();
                trend.KPIHarmonicsX2 = reader.ReadByte();
                trend.KPIHarmonicsX3 = reader.ReadByte();
                trend.KPIHarmonicsX4 = reader.ReadByte();
                trend.KPIHarmonicsX5 = reader.ReadByte();

                trend.KPIHarmonicsY1 = reader.ReadByte();
                trend.KPIHarmonicsY2 = reader.ReadByte();
                trend.KPIHarmonicsY3 = reader.ReadByte();
                trend.KPIHarmonicsY4 = reader.ReadByte();
                trend.KPIHarmonicsY5 = reader.ReadByte();

                trend.KPIHarmonicsZ1 = reader.ReadByte();
                trend.KPIHarmonicsZ2 = reader.ReadByte();
                trend.KPIHarmonicsZ3 = reader.ReadByte();
                trend.KPIHarmonicsZ4 = reader.ReadByte();
                trend.KPIHarmonicsZ5 = reader.ReadByte();

                // 2 byte value since T009
                if (StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("9.0"))
                {
                    // BinaryReader always reads little-endian, so this 2-byte value is taken
                    // without a ByteUtils call; the block is 17 bytes from 9.0 and 16 bytes
                    // before.
                    trend.AmplitudeFs = reader.ReadUInt16();
                }
                else
                {
                    trend.AmplitudeFs = reader.ReadByte();
                }

                trend.HasExtendedKPI = true;
            }
        }

        /// <summary>
        /// Builds the self test.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="firmwareVersion">The firmware version.</param>
        /// <returns>SmartSensorSelfTest.</returns>
        internal static SmartSensorSelfTest BuildSelfTest(byte[] data, string firmwareVersion)
        {
            var selfTest = new SmartSensorSelfTest();

            using (var memStreamSelfTest = new MemoryStream(data))
            using (var brData = new BinaryReader(memStreamSelfTest))
            {
                // The top three bits are the X, Y and Z magnet flags and the low five bits are
                // error flags: 1010 0010 sets MagXFlag, MagZFlag and AccError.
                var statusFlags = brData.ReadByte();
                var magXYZ = (byte)(statusFlags >> 5);
                var errors = (byte)(statusFlags & 0b00011111);

                selfTest.MagXFlag = (magXYZ & 0b01) == 0b01;
                selfTest.MagYFlag = ((magXYZ >> 1) & 0b01) == 0b01;
                selfTest.MagZFlag = ((magXYZ >> 2) & 0b01) == 0b01;

                selfTest.MagError = (errors & 0b00001) == 0b00001;
                selfTest.AccError = ((errors >> 1) & 0b00001) == 0b00001;
                selfTest.TempBmcError = ((errors >> 2) & 0b00001) == 0b00001;
                selfTest.TempSiError = ((errors >> 3) & 0b00001) == 0b00001;
                selfTest.MicError = ((errors >> 4) & 0b00001) == 0b00001;

                // Each deflection array holds three 16-bit values, read in order, 12 bytes for
                // both arrays together.
                selfTest.AccPositiveDeflection = new short[] { ByteUtils.ToLittleEndian(brData.ReadInt16()), ByteUtils.ToLittleEndian(brData.ReadInt16()), ByteUtils.ToLittleEndian(brData.ReadInt16()) };
                selfTest.AccNegativeDeflection = new short[] { ByteUtils.ToLittleEndian(brData.ReadInt16()), ByteUtils.ToLittleEndian(brData.ReadInt16()), ByteUtils.ToLittleEndian(brData.ReadInt16()) };

                var tempSi = ByteUtils.ToLittleEndian(brData.ReadInt16()) & 0xffff;
                // Same unsigned scaling as the trend skin temperature.
                selfTest.TempSi = 175.72f * tempSi / 65536f - 46.85f;

                var tempBmc = brData.ReadByte();
                // Each step of the raw byte adds 0.5 to a base of 23: a raw 10 gives 28.
                selfTest.TempBmc = tempBmc * 0.5f + 23f;

                // This is an exact string match, not a version comparison, so only "7.8" takes the
                // raw microphone path and every other string, null included, takes the processed
                // one.
                if (firmwareVersion == "7.8")
                {
                    selfTest.MicrophoneRaw = new int[3072];
                    // Reads 3072 32-bit words, 12288 bytes, before the checksum.
                    for (var i = 0; i < 3072; ++i)
                    {
                        var readBytes = ByteUtils.ToLittleEndian(brData.ReadInt32());
                        if (((readBytes & 0xffff0000) >> 16) < 0)
                        {
                            readBytes = Convert.ToInt32((((readBytes & 0xffff0000) >> 16) ^ 0xffff0000) | ((readBytes & 0x0000ffff) << 16));
                        }
                        else
                        {
                            // Swaps the two 16-bit halves: 0x00120034 becomes 0x00340012.
                            readBytes = Convert.ToInt32((((readBytes & 0xffff0000) >> 16)) | ((readBytes & 0x0000ffff) << 16));
                        }

                        // The arithmetic shift drops the low 8 bits and keeps the sign: 0x00340012
                        // becomes 0x3400.
                        readBytes = (readBytes >> 8);
                        selfTest.MicrophoneRaw[i] = readBytes;
                    }
                }
                else
                {
                    // The processed block is 40 bytes: two floats, two 32-bit integers and six
                    // floats.
                    selfTest.MicrophoneProcessed = new SmartSensorSelfTest.MicrophoneData
                    {
                        Rms = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                        Mean = ByteUtils.ToLittleEndian(brData.ReadSingle()),
                        Min = ByteUtils.ToLittleEndian(brData.ReadInt32()),
                        Max = ByteUtils.ToLittleEndian(brData.ReadInt32()),
                        Snrs = new float[] { ByteUtils.ToLittleEndian(brData.ReadSingle()), ByteUtils.ToLittleEndian(brData.ReadSingle()), ByteUtils.ToLittleEndian(brData.ReadSingle()), ByteUtils.ToLittleEndian(brData.ReadSingle()), ByteUtils.ToLittleEndian(brData.ReadSingle()), ByteUtils.ToLittleEndian(brData.ReadSingle()) }
                    };
                }

                // The checksum is only stored; nothing in this method checks it.
                selfTest.Checksum = ByteUtils.ToLittleEndian(brData.ReadUInt16());
            }

            return selfTest;
        }

        /// <summary>
        /// Builds the damage report.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="damageCount">The damage count.</param>
        /// <returns>SmartSensorDamageReport.</returns>
        internal static SmartSensorDamageReport BuildDamageReport(byte[] data, int damageCount)
        {
            var damageReport = new SmartSensorDamageReport();

            using (var memStreamDamageReport = new MemoryStream(data))
            using (var brData = new BinaryReader(memStreamDamageReport))
            {
                // damageCount, not the payload length, sets how many 10-byte records are read; a
                // count too large for the data throws EndOfStreamException, and zero adds no
                // records.
                for (var i = 0; i < damageCount; i++)
                {
                    // Uses the same scale as the trend accelerations, so a raw 256 gives 9.81.
                    var ax = ByteUtils.ToLittleEndian(brData.ReadInt16()) * 32f * 9810f / 8192000f;
                    var ay = ByteUtils.ToLittleEndian(brData.ReadInt16()) * 32f * 9810f / 8192000f;
                    var az = ByteUtils.ToLittleEndian(brData.ReadInt16()) * 32f * 9810f / 8192000f;
                    var timestamp = ByteUtils.ToLittleEndian(brData.ReadInt32());

                    damageReport.DamageReport.Add(new SmartSensorDamageRecord(ax, ay, az, timestamp));
                }
            }

            return damageReport;
        }

        /// <summary>
        /// Builds the tag configuration.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="firmwareVersion">The firmware version.</param>
        /// <returns>SmartSensorTagConfig.</returns>
        internal static SmartSensorTagConfig BuildTagConfig(byte[] data, string firmwareVersion)
        {
            var tagConfig = new SmartSensorTagConfig();

            using (var memStreamTagConfig = new MemoryStream(data))
            using (var brData = new BinaryReader(memStreamTagConfig))
            {
                // 1. sensitivity register of the magnetic sensor X and Y.
                var magRepXyZ = brData.ReadByte();
                // Bits 0–2 hold MagRepXY, bits 3–5 MagRepZ and bit 6 DbgLed; byte 0x5A gives 2, 3
                // and 1, and bit 7 is not read.
                tagConfig.MagRepXY = (byte)(magRepXyZ & 0b111);

                // 2. sensitivity register of the magnetic sensor Z
                tagConfig.MagRepZ = (byte)((magRepXyZ & 0b0111000) >> 3 & 0b111);

                // 3. Debug LED flag, bit 6 of the same byte
                tagConfig.DbgLed = (magRepXyZ & 0b1000000) == 0b1000000 ? (byte)1 : (byte)0;

                // 4. Magnetic sensor RMS alarm thresholds for X
                tagConfig.MagRmsThX = brData.ReadByte();

                // 5. Magnetic sensor RMS alarm thresholds for Y
                tagConfig.MagRmsThY = brData.ReadByte();

                // 6. Magnetic sensor RMS alarm thresholds for Z
                tagConfig.MagRmsThZ = brData.ReadByte();

                // The extra byte from 9.0 on moves every later field, so payloads from older
                // firmware are one byte shorter from here on.
                if (firmwareVersion?.ToVersion() >= StringUtils.ToVersion("9.0"))
                {
                    tagConfig.MagZcStartStop = brData.ReadByte();
                }

                // 7. Sampling range and frequency
                var acc = brData.ReadByte();
                // The low nibble is the sampling frequency and the high nibble the range, each
                // 0–15.
                tagConfig.AccSampFreq = (byte)(acc & 0b00001111);
                tagConfig.AccSampRange = (byte)((acc >> 4) & 0b00001111);

                // 8. BLE configuration timing
                tagConfig.BleAdvInterval = ByteUtils.ToLittleEndian(brData.ReadInt16());

                // One 32-bit word packs four fields: bit 0 LedEn, bit 1 Mode, bits 2–16 OnTime and
                // bits 17–31 OffTime, the two times 15 bits each.
                var bleCfg = ByteUtils.ToLittleEndian(brData.ReadInt32());
                tagConfig.BleLedEn = (bleCfg & 0x01) == 0x01 ? (byte)1 : (byte)0;
                tagConfig.BleMode = (bleCfg & 0x02) == 0x02 ? (byte)1 : (byte)0;
                // Example: 393237 (0x60015) gives LedEn 1, Mode 0, OnTime 5 and OffTime 3.
                tagConfig.BleOnTime = (short)((bleCfg >> 2) & 0x7fff);
                tagConfig.BleOffTime = (short)((bleCfg >> 17) & 0x7fff);

                tagConfig.TrendInterval = ByteUtils.ToLittleEndian(brData.ReadUInt16());
                // The mask and the cast back to short leave the 16-bit value unchanged, so
                // readings above 32767 come out negative.
                tagConfig.TagUptimeCount = (short)(0xffff & ByteUtils.ToLittleEndian(brData.ReadInt16()));
                tagConfig.TagLifetimeCount = (short)(0xffff & ByteUtils.ToLittleEndian(brData.ReadInt16()));
            }

            return tagConfig;
        }

        /// <summary>
        /// Builds the calibrated data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>SmartSensorCalibratedData.</returns>
        internal static SmartSensorCalibratedData BuildCalibratedData(byte[] data)
        {
            var readData = new SmartSensorCalibratedData();

            using (var memStreamCalibratedData = new MemoryStream(data))
            using (var brData = new BinaryReader(memStreamCalibratedData))
            {
                // Reads four consecutive floats, 16 bytes; any trailing bytes are ignored.
                readData.MeasuredCurrent = ByteUtils.ToLittleEndian(brData.ReadSingle());
                readData.CalibratedCurrent = ByteUtils.ToLittleEndian(brData.ReadSingle());
                readData.Slip = ByteUtils.ToLittleEndian(brData.ReadSingle());
                readData.CalibratedSpeed = ByteUtils.ToLittleEndian(brData.ReadSingle());                
            }

            return readData;
        }

        /// <summary>
        /// Encodes the data as a Base64 string.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>System.String.</returns>
        internal static string DecodeAid(byte[] data)
        {
            // Encodes the bytes as Base64 rather than decoding them: 00 01 02 gives "AAEC".
            return Convert.ToBase64String(data);
        }
    }
}
