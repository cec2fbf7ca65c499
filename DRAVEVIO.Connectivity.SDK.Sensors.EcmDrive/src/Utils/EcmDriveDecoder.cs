/*
 * Turns ECM drive replies, which carry numbers as ASCII hex digit strings, into counts,
 * measurement records and nameplates, and checks a reply's header and checksum. ValidateResponse
 * compares the reply marker, the two address bytes and the two command bytes. It then recomputes
 * the checksum with EcmDriveRequestFactory.CalculateCheckSum, so the two classes must agree on the
 * checksum rule. The record and nameplate decoders read fixed-width fields in a set order from the
 * start of the bytes passed in, so changing one field's width shifts every field after it.
 */
using System;
using System.IO;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils
{
    /// <summary>
    /// Class responsible for parsing ECM data
    /// </summary>
    internal class EcmDriveDecoder
    {
        /// <summary>
        /// Offsets count from the first byte of the reply. Position 5 is the first byte after the
        /// reply marker, the two address bytes and the two command bytes checked in
        /// ValidateResponse. The 4-digit count spans bytes 5 to 8, and the sequence follows at 9.
        /// </summary>
        internal const int RecordsCountPosition = 5;
        internal const int RecordsCountSize = 4;

        internal const int RecordSequencePosition = 9;
        internal const int RecordSequenceSize = 2;

        internal const int NameplateIndexPosition = 5;
        internal const int NameplateIndexSize = 2;

        /// <summary>
        /// Parses records number
        /// </summary>
        /// <param name="source">Message bytes</param>
        /// <returns>Records number</returns>
        internal static int DecodeRecordsCount(byte[] source)
        {
            var valueBytes = new byte[RecordsCountSize];
            
            // Array.Copy throws if fewer than four bytes remain after the skip. Example: the
            // digits '001A' give 26.
            source = source.Skip(RecordsCountPosition).ToArray();
            Array.Copy(source, valueBytes, RecordsCountSize);

            var recordsCount = valueBytes.AsciiToInt32();

            return recordsCount;
        }

        /// <summary>
        /// Parses ECM record
        /// </summary>
        /// <param name="source">Message bytes</param>
        /// <returns>Object with data</returns>
        internal static EcmDriveRecord DecodeRecord(byte[] source)
        {
            // Reads 44 bytes: an 8-digit timestamp, then 2-digit and 4-digit fields in the order
            // below.
            var record = new EcmDriveRecord();

            using (var memoryStream = new MemoryStream(source))
            {
                using (var reader = new BinaryReader(memoryStream))
                {
                    record.Timestamp = reader.ReadBytes(8).AsciiToUInt32();
                    record.DriveTemperature = reader.ReadBytes(2).AsciiToSByte();
                    record.AmbTemperature = reader.ReadBytes(2).AsciiToSByte();
                    record.DcBusRippleVoltage = reader.ReadBytes(2).AsciiToByte();
                    record.DigitalInputStatus = reader.ReadBytes(2).AsciiToByte();
                    record.DcBusVoltage = reader.ReadBytes(4).AsciiToInt32();
                    // Int16 parsing reads four hex digits as two's complement, so 'FFFF' is -1.
                    // '0E10' is 3600, which integer division by 60 turns into 60.
                    record.MotorOutputSpeed = reader.ReadBytes(4).AsciiToInt16() / 60;
                    record.MotorOutputVoltage = reader.ReadBytes(4).AsciiToInt32();
                    record.MotorOutputCurrent = reader.ReadBytes(4).AsciiToInt32() / 10f;
                    // Integer arithmetic: '0800' is 2048, times 100 is 204800, and divided by 4096
                    // is 50.
                    record.MotorOutputTorque = (reader.ReadBytes(4).AsciiToInt16() * 100) / 4096;
                    record.MotorOutputPower = reader.ReadBytes(4).AsciiToInt32() / 100f;
                    var statusByte = reader.ReadBytes(2).AsciiToByte();
                    var statusErrorCode = reader.ReadBytes(2).AsciiToByte();

                    // The bit checks run in this order and each later match overwrites
                    // DriveStatus. With bits 1 and 6 both set, the status is ReadyToRun while the
                    // trip error code stays recorded. With none of bits 0, 1, 5 or 6 set, the
                    // status keeps its default.
                    if (statusByte.GetBit(0))
                    {
                        record.DriveStatus = EcmDriveStatus.Running;
                    }

                    if (statusByte.GetBit(1))
                    {
                        record.DriveStatus = EcmDriveStatus.TripCondition;
                        record.DriveStatusErrorCode = statusErrorCode;
                    }

                    if (statusByte.GetBit(5))
                    {
                        record.DriveStatus = EcmDriveStatus.Standby;
                    }

                    if (statusByte.GetBit(6))
                    {
                        record.DriveStatus = EcmDriveStatus.ReadyToRun;
                    }
                }
            }

            return record;
        }

        /// <summary>
        /// Parses nameplate
        /// </summary>
        /// <param name="source">Message bytes</param>
        /// <returns>Object with data</returns>
        internal static EcmDriveNameplate DecodeNameplate(byte[] source)
        {
            // Reads exactly 128 bytes, the amount ReadNameplateProcessor collects from four
            // replies.
            var nameplate = new EcmDriveNameplate();

            using (var memoryStream = new MemoryStream(source))
            {
                using (var reader = new BinaryReader(memoryStream))
                {
                    nameplate.DriveId = reader.ReadBytes(4).AsciiToInt32().ToString();
                    // Example: the digits '007B' parse to 123, which GetSoftwareVersion turns into
                    // '1.23'.
                    nameplate.SoftwareVersion = GetSoftwareVersion(reader.ReadBytes(4).AsciiToInt32().ToString());
                    // Skip 2 bytes representing 2 reserved digits within this 8-bytes group
                    reader.ReadBytes(2);
                    nameplate.PowerUnit = reader.ReadBytes(2).AsciiToByte();
                    // Example: '01F4' is 500, which gives 5.0.
                    nameplate.PowerRating = reader.ReadBytes(4).AsciiToInt32() / 100f;
                    // The four parts are parsed as hex and then written back in decimal,
                    // zero-padded to 2, 4, 2 and 3 digits, which gives an 11-character serial. A
                    // part with too many decimal digits makes ToStringWithLength throw
                    // ArgumentException. Example: '0005' becomes '05'.
                    nameplate.SerialNumber = reader.ReadBytes(4).AsciiToInt32().ToStringWithLength(2);
                    nameplate.SerialNumber += reader.ReadBytes(4).AsciiToInt32().ToStringWithLength(4);
                    nameplate.SerialNumber += reader.ReadBytes(4).AsciiToInt32().ToStringWithLength(2);
                    nameplate.SerialNumber += reader.ReadBytes(4).AsciiToInt32().ToStringWithLength(3);
                    nameplate.MotorRatedFrequency = reader.ReadBytes(4).AsciiToInt32();
                    nameplate.MotorRatedVoltage = reader.ReadBytes(4).AsciiToInt32();
                    nameplate.MotorRatedCurrent = reader.ReadBytes(4).AsciiToInt32() / 10f;
                    nameplate.MotorRatedSpeed = reader.ReadBytes(4).AsciiToInt32();
                    // Skip 16 bytes representing two reserved 16-chars long strings
                    reader.ReadBytes(16);

                    // Both 16-character groups go into one string. Each character is two hex
                    // digits, and zero characters are dropped rather than ending the text, so
                    // 'ABC' padded with zeros yields 'ABC'.
                    var descriptor = "";

                    for (var i = 0; i < 16; i++)
                    {
                        var hexToCharacter = (char)reader.ReadBytes(2).AsciiToInt32();
                        if (hexToCharacter != 0x00)
                        {
                            descriptor += hexToCharacter.ToString();
                        }
                    }

                    for (var i = 0; i < 16; i++)
                    {
                        var hexToCharacter = (char)reader.ReadBytes(2).AsciiToInt32();
                        if (hexToCharacter != 0x00)
                        {
                            descriptor += hexToCharacter.ToString();
                        }
                    }

                    nameplate.Descriptor = descriptor;
                }
            }

            return nameplate;
        }

        internal static bool ValidateResponse(byte[] data, byte[] expectedCommand, out EcmError error)
        {
            error = null;
            using (var memoryStream = new MemoryStream(data))
            {
                using (var reader = new BinaryReader(memoryStream))
                {
                    if (reader.ReadByte() != CommandsConstants.Reply)
                    {
                        error = new EcmError(EcmErrorType.ReplyHeaderMismatch);
                        return false;
                    }

                    if (reader.ReadByte() != CommandsConstants.Address[0] ||
                        reader.ReadByte() != CommandsConstants.Address[1])
                    {
                        error = new EcmError(EcmErrorType.AddressMismatch);
                        return false;
                    }

                    if (reader.ReadByte() != expectedCommand[0] ||
                        reader.ReadByte() != expectedCommand[1])
                    {
                        error = new EcmError(EcmErrorType.CommandMismatch);
                        return false;
                    }

                    // The last three bytes are left out of the checksum data: two checksum
                    // characters and one trailing byte that is not read. A frame too short for the
                    // fixed parts makes the reads throw rather than return false.
                    var dataLength = reader.BaseStream.Length - reader.BaseStream.Position - 3;
                    // The checksum is recomputed from expectedCommand, which equals the received
                    // command once the check above has passed.
                    var expectedChecksum = EcmDriveRequestFactory.CalculateCheckSum(expectedCommand, reader.ReadBytes((int)dataLength));
                    var responseChecksum = reader.ReadByte();
                    var responseChecksum2 = reader.ReadByte();
                    if (responseChecksum != expectedChecksum[0] ||
                        responseChecksum2 != expectedChecksum[1])
                    {
                        error = new EcmError(EcmErrorType.CheckSumMismatch);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Puts a dot before the last two digits, so '123' becomes '1.23'. A string shorter than
        /// two characters makes Insert throw.
        /// </summary>
        private static string GetSoftwareVersion(string version)
        {
            return version.Insert(version.Length - 2, ".");
        }
    }
}
