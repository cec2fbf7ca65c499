/*
 * Builds the byte payloads sent to the sensor, one static method per request, each writing its
 * command byte first and then its fields in a fixed order. Many allocate a MemoryStream over a
 * fixed-size array, which cannot grow: the returned array always has that size, bytes not written
 * stay zero, and writing past the end throws NotSupportedException. Chunked transfers (nameplate,
 * config, firmware) take their next chunk and sequence number from the writer object passed in, so
 * callers build one request per chunk. Power-saving schedules are packed by the private helpers
 * into a day header plus three 32-bit slot masks.
 */
using System.IO;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Writers;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils
{
    internal class SmartSensorRequestFactory
    {
        /// <summary>
        /// Produces 16 bytes: a header word, then the three slot masks. The day is flagged enabled
        /// only when power saving is on and at least one 15-minute slot was set, so an enabled
        /// config with no periods, or with periods that set no bits, goes out disabled.
        /// </summary>
        private static byte[] BuildPowerSavingDayConfig(int day, SmartSensorPowerSavingDayConfig config)
        {
            using (var ms = new MemoryStream())
            {
                using (var bw = new BinaryWriter(ms))
                {
                    int timeSlot1 = 0, timeSlot2 = 0, timeSlot3 = 0;
                    foreach (var timePeriod in config.TimePeriods)
                        ApplyPeriodToPowerSavingTimeSlots(ref timeSlot1, ref timeSlot2, ref timeSlot3, timePeriod);

                    bool dayEnabled = config.EnablePowerSaving && (timeSlot1 != 0 || timeSlot2 != 0 || timeSlot3 != 0);
                    int dayConfig = 0;
                    // The day number takes the top three bits, 29 to 31, above the enabled flag at
                    // bit 28 and the repeating flag at bit 27. The lower 27 bits stay zero.
                    ByteUtils.SetBitsValue(ref dayConfig, 29, 3, day);
                    ByteUtils.SetBitValue(ref dayConfig, 28, dayEnabled);
                    ByteUtils.SetBitValue(ref dayConfig, 27, config.IsRepeating);
                    bw.Write(ByteUtils.ToLittleEndian(dayConfig));
                    bw.Write(ByteUtils.ToLittleEndian(timeSlot1));
                    bw.Write(ByteUtils.ToLittleEndian(timeSlot2));
                    bw.Write(ByteUtils.ToLittleEndian(timeSlot3));
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// A period becomes 15-minute slot indices from its truncated minutes, start included and
        /// end excluded: 01:00 to 02:00 gives indices 4 to 7 and sets bits 27 down to 24 of
        /// timeSlot1. Indices 0 to 31 go to timeSlot1, 32 to 63 to timeSlot2 and the rest to
        /// timeSlot3, with the earliest slot of each word in bit 31. An end no later than the start
        /// sets nothing, and overlapping periods only set the same bits again.
        /// </summary>
        private static void ApplyPeriodToPowerSavingTimeSlots(ref int timeSlot1, ref int timeSlot2, ref int timeSlot3, SmartSensorPowerSavingPeriod period)
        {
            var startIndex = (int) (period.StartTime.TotalMinutes / 15);
            var endIndex = (int) (period.EndTime.TotalMinutes / 15);
            for (var i = startIndex; i < endIndex; i++)
            {
                var pos = 31 - (i % IntBitCount);
                if (i < IntBitCount)
                    ByteUtils.SetBitValue(ref timeSlot1, pos, true);
                else if (i < 64)
                    ByteUtils.SetBitValue(ref timeSlot2, pos, true);
                else
                    ByteUtils.SetBitValue(ref timeSlot3, pos, true);
            }
        }

        /// <summary>
        /// Three bytes: the command followed by the supplied CRC.
        /// </summary>
        internal static byte[] BuildFactoryRequest(ushort crc)
        {
            using (var ms = new MemoryStream(new byte[3]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.Factory);
                    binWriter.Write(ByteUtils.ToLittleEndian(crc));

                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// The stream grows as written, so the request is the single command byte.
        /// </summary>
        internal static byte[] BuilFlightModeRequest()
        {
            using (var ms = new MemoryStream())
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.FlightMode);

                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Shorthand for a frame whose length and both sequence fields are zero.
        /// </summary>
        internal static byte[] BuildRequestFrame(byte frameType, byte id)
        {
            return BuildRequestFrame(frameType, id, 0, 0, 0);
        }

        /// <summary>
        /// Seven bytes. sequenceNumberExt fills bits 0 to 4 of a 16-bit word, id bits 5 to 9 and
        /// frameType the bits from 10 up. The word is sent low byte first, after the fixed leading
        /// byte and the sequence number. Bytes 4 and 6 are zero and byte 5 carries the length.
        /// Nothing is masked, so ext and id must each stay below 32. For frameType 1, id 2 and ext
        /// 0 the word is 0x0440, sent as 0x40 then 0x04.
        /// </summary>
        internal static byte[] BuildRequestFrame(byte frameType, byte id, byte numberOfBytes, byte sequenceNumber, byte sequenceNumberExt)
        {
            using (var ms = new MemoryStream(new byte[7]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    var first4Bytes = (short) (sequenceNumberExt | (id << 5) | (frameType << 10));
                    var low = (byte) first4Bytes;
                    var high = (byte) (first4Bytes >> 8);
                    binWriter.Write((byte) 0x22);
                    binWriter.Write(sequenceNumber);
                    binWriter.Write(low);
                    binWriter.Write(high);
                    binWriter.Write((byte) 0);
                    binWriter.Write(numberOfBytes);
                    binWriter.Write((byte) 0);

                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// The buffer is the chunk length plus four header bytes (command, opType and sequence
        /// number). The chunk is the next GetNextTxByteCount bytes of Data after the TxByteCount
        /// already counted. If Data holds fewer bytes than that, the tail stays zero.
        /// </summary>
        internal static byte[] BuildWriteNameplateRequest(NameplateWriter nameplateWriter)
        {
            var nextTxDataBytes = nameplateWriter.GetNextTxByteCount();
            using (var ms = new MemoryStream(new byte[nextTxDataBytes + 4]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.Write_Nameplate);
                    binWriter.Write((byte)0); // opType
                    binWriter.Write(ByteUtils.ToLittleEndian(nameplateWriter.GetSequenceNumber()));
                    binWriter.Write(nameplateWriter.Data.Skip(nameplateWriter.TxByteCount).Take(nextTxDataBytes).ToArray());
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Same layout and command byte as the nameplate request. The chunk comes from the config
        /// writer's StreamNext, called once per request, and the buffer is sized from what it
        /// returns.
        /// </summary>
        internal static byte[] BuildWriteConfigRequest(ConfigWriter configWriter)
        {
            var streamNext = configWriter.StreamNext();
            using (var ms = new MemoryStream(new byte[streamNext.Length + 4]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.Write_Nameplate);
                    binWriter.Write((byte)0); // opType
                    binWriter.Write(ByteUtils.ToLittleEndian(configWriter.SequenceNumber));
                    binWriter.Write(streamNext);
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Eleven bytes: the command, the slope and offset, then a CRC over only the eight bytes
        /// after the command. ToArray already returns the whole zero-padded buffer at that point,
        /// which is why Skip and Take cut out exactly those bytes.
        /// </summary>
        internal static byte[] BuildSpeedMagRMSRequest(SmartSensorSpeedMagRMS speedMagRms)
        {
            using (var ms = new MemoryStream(new byte[11]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte) Command.Write_SpeedMagRMS);
                    binWriter.Write(ByteUtils.ToLittleEndian(speedMagRms.SpeedMagRMSSlope));
                    binWriter.Write(ByteUtils.ToLittleEndian(speedMagRms.SpeedMagRMSOffset));
                    var checksumBytes = ms.ToArray().Skip(1).Take(8).ToArray();
                    binWriter.Write(ByteUtils.ToLittleEndian(SensorUtils.ComputeChecksum(checksumBytes)));
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// The length follows the flags: three bytes when disabling, plus the timestamp when
        /// enabling, plus six MAC bytes for a pump.
        /// </summary>
        internal static byte[] BuildSpeedSyncRequest(SmartSensorSpeedSync syncCommand)
        {
            using (var ms = new MemoryStream())
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte) Command.Write_SpeedSync);
                    binWriter.Write(syncCommand.Enable);
                    binWriter.Write((byte) syncCommand.SensorType);
                    // Timestamp and MAC are sent only when enabling; the MAC only for a
                    // pump's sensor, which takes its speed from the motor's sensor.
                    if (syncCommand.Enable)
                    {
                        binWriter.Write(ByteUtils.ToLittleEndian(syncCommand.Timestamp));

                        if (syncCommand.SensorType == SpeedSyncSensorType.Pump)
                        {
                            // Colons are stripped so the colon-separated form becomes bare hex
                            // digits, parsed into six bytes.
                            var mac = syncCommand.MotorSensorMAC.Replace(":", "");
                            binWriter.Write(StringUtils.HexStringToByteArray(mac, 6));
                        }
                    }
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Padded to 20 bytes: the command and the image size, with the rest zero.
        /// </summary>
        internal static byte[] BuilWriteFirmwareStart(int imageSize)
        {
            using (var ms = new MemoryStream(new byte[20]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte) Command.WriteFirmware_Start);
                    binWriter.Write(ByteUtils.ToLittleEndian(imageSize));
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Returns null when StreamNext yields null. Otherwise it builds 20 bytes: the command, the
        /// block sequence number, then the chunk. A chunk that does not fit after those two fields
        /// throws, because the buffer cannot grow.
        /// </summary>
        internal static byte[] BuildWriteFirmwareNextData(FirmwareWriter firmwareWriter)
        {
            var streamNext = firmwareWriter.StreamNext();
            if (streamNext != null)
            {
                using (var ms = new MemoryStream(new byte[20]))
                {
                    using (var binWriter = new BinaryWriter(ms))
                    {
                        binWriter.Write((byte) Command.WriteFirmware_NextData);
                        binWriter.Write(firmwareWriter.BlockSequenceNo);
                        binWriter.Write(streamNext);
                        return ms.ToArray();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only the command byte is set; the other 19 bytes stay zero.
        /// </summary>
        internal static byte[] BuildWriteFirmwareVerify()
        {
            using (var ms = new MemoryStream(new byte[20]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte) Command.WriteFirmware_Verify);
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// The second byte holds the erase options in its low bits and the application type from
        /// bit 7. ToArray runs after the writer has closed the stream, which MemoryStream allows.
        /// </summary>
        internal static byte[] BuildWriteFirmwareUpdate(OtauFileHeader fileHeader)
        {
            using (var ms = new MemoryStream(new byte[20]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte) Command.WriteFirmware_Update);
                    binWriter.Write((byte) (fileHeader.EraseOptions | (fileHeader.ApplicationType << 7)));
                }
                return ms.ToArray();
            }
        }

        internal static byte[] BuildStop()
        {
            return new byte[] { (byte)Command.Stop };
        }

        /// <summary>
        /// The command and the two-byte password fill three of the six bytes; the rest stay zero.
        /// </summary>
        internal static byte[] BuildAuthVerifyPassword(short password)
        {
            using (var ms = new MemoryStream(new byte[6]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.AuthVerifyPassword);
                    binWriter.Write(ByteUtils.ToLittleEndian(password));

                    return ms.ToArray();
                }
            }
        }

        internal static byte[] BuildGenerateAid()
        {
            using (var ms = new MemoryStream(new byte[1]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.GenerateAlgorithmId);
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Seventeen bytes: the command, then up to 16 AID bytes. A null AID leaves those bytes
        /// zero, and a longer AID throws because the buffer cannot grow.
        /// </summary>
        internal static byte[] BuildVerifyAid(byte[] aid)
        {
            using (var ms = new MemoryStream(new byte[17]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.VerifyAlgorithmId);
                    if (aid != null)
                    {
                        binWriter.Write(aid);
                    }

                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Nine bytes: the command, the old password, then the new one, with the remaining four
        /// bytes zero.
        /// </summary>
        internal static byte[] BuildAuthChangePassword(short oldPassword, short newPassword)
        {
            using (var ms = new MemoryStream(new byte[9]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.AuthChangePassword);
                    binWriter.Write(ByteUtils.ToLittleEndian(oldPassword));
                    binWriter.Write(ByteUtils.ToLittleEndian(newPassword));

                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Passing 0 selects the int overload, so the four value bytes are zero.
        /// </summary>
        internal static byte[] BuildStartProcessed(byte id)
        {
            return BuildStartProcessed(id, 0);
        }

        /// <summary>
        /// The second byte holds the channel id from bit 3 up and the processed channel type in
        /// bits 0 to 2; an id of 32 or more loses its top bits in the byte cast. BinaryWriter
        /// always writes the int little-endian, which fills the six bytes exactly.
        /// </summary>
        internal static byte[] BuildStartProcessed(byte id, int value)
        {
            using (var ms = new MemoryStream(new byte[6]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {

                    binWriter.Write((byte)Command.StartHighSpeed);
                    binWriter.Write((byte)((id << 3) | ((byte)ChannelType.Processed & 0x07)));
                    binWriter.Write(value);
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Same layout as the int overload, but the four trailing bytes hold the float's IEEE 754
        /// bits.
        /// </summary>
        internal static byte[] BuildStartProcessed(byte id, float value)
        {
            using (var ms = new MemoryStream(new byte[6]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.StartHighSpeed);
                    binWriter.Write((byte)((id << 3) | ((byte)ChannelType.Processed & 0x07)));
                    binWriter.Write(value);
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Produces the same bytes as BuildStartProcessed with 0f, so the sampling frequency sent
        /// is zero.
        /// </summary>
        internal static byte[] BuildTrendOnDemand(byte id)
        {
            using (var ms = new MemoryStream(new byte[6]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.StartHighSpeed);
                    binWriter.Write((byte)((id << 3) | ((byte)ChannelType.Processed & 0x07)));
                    binWriter.Write(0f); // SamplingFrequency
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Five bytes: the channel byte uses the raw type instead of processed, the sampling rate
        /// is split by hand into its low then high byte, and the packet size is zero.
        /// </summary>
        internal static byte[] BuildStartRaw(byte id, short sampling)
        {
            using (var ms = new MemoryStream(new byte[5]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {

                    binWriter.Write((byte)Command.StartHighSpeed);
                    binWriter.Write((byte)((id << 3) | ((byte)ChannelType.Raw & 0x07)));
                    var lowByte = (byte) (sampling & 0xFF);
                    var highByte = (byte) ((sampling >> 8) & 0xFF);
                    binWriter.Write(lowByte);
                    binWriter.Write(highByte);
                    binWriter.Write((byte)0); // packetSize
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// The self-test type takes the top three bits of the second byte, so type 2 gives 0x40;
        /// the byte cast drops any higher bits of the type.
        /// </summary>
        internal static byte[] BuildStartSelfTest(byte selfTestType)
        {
            using (var ms = new MemoryStream(new byte[2]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.StartSelftest);
                    binWriter.Write((byte)((selfTestType << 5)));
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// 0x60 is the same byte BuildStartSelfTest produces for type 3 (3 &lt;&lt; 5 = 96).
        /// </summary>
        internal static byte[] BuildStartDamageReport()
        {
            using (var ms = new MemoryStream(new byte[2]))
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.StartSelftest);
                    binWriter.Write((byte)0x60);
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Six bytes from a growable stream: the command, sub-command 0, then the offset in seconds
        /// as a four-byte int.
        /// </summary>
        internal static byte[] BuildSetTimezone(int secondsOffset)
        {
            using (var ms = new MemoryStream())
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.SetTimezone);
                    binWriter.Write((byte)0); // sub-command
                    binWriter.Write(ByteUtils.ToLittleEndian(secondsOffset));
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Uses the same command byte as the timezone request but sub-command 32, followed by the
        /// 16-byte day block, for 18 bytes in all.
        /// </summary>
        internal static byte[] BuildSetPowerSavingDayConfig(int day, SmartSensorPowerSavingDayConfig config)
        {
            using (var ms = new MemoryStream())
            {
                using (var binWriter = new BinaryWriter(ms))
                {
                    binWriter.Write((byte)Command.SetTimezone);
                    binWriter.Write((byte)32); // sub-command
                    binWriter.Write(BuildPowerSavingDayConfig(day, config));
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Bits per slot mask. It picks both the mask a 15-minute index falls in and its bit
        /// position, counted from bit 31 down.
        /// </summary>
        private const int IntBitCount = 32;
    }
}
