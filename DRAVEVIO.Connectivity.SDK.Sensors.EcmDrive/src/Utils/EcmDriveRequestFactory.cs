/*
 * Builds request frames for the ECM drive: a start marker, the address, a command code, the
 * arguments as zero-padded uppercase ASCII hex digits, a two-character checksum and a stop marker.
 * Each builder writes into a fixed-size buffer and returns the whole buffer, so the buffer size
 * must match the frame exactly. CalculateCheckSum is shared with EcmDriveDecoder.ValidateResponse,
 * which uses it to verify replies.
 */
using System.IO;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils
{
    /// <summary>
    /// Class responsible building requests for dedicated commands
    /// </summary>
    internal class EcmDriveRequestFactory
    {
        /// <summary>
        /// Builds search data records request
        /// </summary>
        /// <param name="timestamp">Timestamp</param>
        /// <returns>Bytes with request data</returns>
        internal static byte[] BuildSearchDataRecordsRequest(uint timestamp)
        {
            // A MemoryStream over a fixed array cannot grow, so a frame longer than 16 bytes makes
            // the write throw. ToArray returns all 16 bytes even if fewer were written.
            using (var memoryStream = new MemoryStream(new byte[16]))
            {
                using (var writer = new BinaryWriter(memoryStream))
                {
                    writer.Write(CommandsConstants.Start);
                    writer.Write(CommandsConstants.Address);
                    writer.Write(CommandsConstants.ReadMeasurementsNumberCommand);

                    // Eight hex digits hold any uint, so 26 becomes '0000001A'.
                    var timestampBytes = timestamp.ToAsciiBytes(8);
                    writer.Write(timestampBytes);

                    var checkSum = CalculateCheckSum(CommandsConstants.ReadMeasurementsNumberCommand, timestampBytes);
                    writer.Write(checkSum);
                    writer.Write(CommandsConstants.Stop);

                    return memoryStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Builds retrieve data records request
        /// </summary>
        /// <param name="recordNumber">Index for searched record</param>
        /// <param name="sequence">segment number</param>
        /// <returns>Bytes with request data</returns>
        internal static byte[] BuildRetrieveDataRecordsRequest(int recordNumber, int sequence)
        {
            using (var memoryStream = new MemoryStream(new byte[14]))
            {
                using (var writer = new BinaryWriter(memoryStream))
                {
                    writer.Write(CommandsConstants.Start);
                    writer.Write(CommandsConstants.Address);
                    writer.Write(CommandsConstants.ReadMeasurementsCommand);

                    // Record numbers take four hex digits and sequences take two, so record 26
                    // becomes '001A' and sequence 3 becomes '03'. A value needing more digits
                    // makes ToAsciiBytes throw ArgumentException. So does a negative one, whose
                    // hex form has eight digits.
                    var recordNumberBytes = recordNumber.ToAsciiBytes(4);
                    writer.Write(recordNumberBytes);

                    var sequenceBytes = sequence.ToAsciiBytes(2);
                    writer.Write(sequenceBytes);

                    // The checksum covers the arguments in the same order in which they were
                    // written.
                    var dataBytes = recordNumberBytes.ByteArrayAppend(sequenceBytes);

                    var checkSum = CalculateCheckSum(CommandsConstants.ReadMeasurementsCommand, dataBytes);

                    writer.Write(checkSum);
                    writer.Write(CommandsConstants.Stop);
                    return memoryStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Builds RTC write request
        /// </summary>
        /// <param name="request">Time write request data</param>
        /// <returns>Bytes with request data</returns>
        internal static byte[] BuildRtcWriteRequest(TimeWriteRequest request)
        {
            using (var memoryStream = new MemoryStream(new byte[22]))
            {
                using (var writer = new BinaryWriter(memoryStream))
                {
                    writer.Write(CommandsConstants.Start);
                    writer.Write(CommandsConstants.Address);
                    writer.Write(CommandsConstants.RtcOperationCommand);
                    writer.Write(CommandsConstants.WriteRtcSubCommand);

                    var timestampBytes = request.Timestamp.ToAsciiBytes(8);
                    writer.Write(timestampBytes);

                    var measurementPeriodBytes = request.MeasurementPeriod.ToAsciiBytes(4);
                    writer.Write(measurementPeriodBytes);

                    // For this command the subcommand counts as part of the command in the
                    // checksum.
                    var commandAndSubcommand = CommandsConstants.RtcOperationCommand.ByteArrayAppend(CommandsConstants.WriteRtcSubCommand);
                    var dataBytes = timestampBytes.ByteArrayAppend(measurementPeriodBytes);

                    var checkSum = CalculateCheckSum(commandAndSubcommand, dataBytes);

                    writer.Write(checkSum);
                    writer.Write(CommandsConstants.Stop);
                    return memoryStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Builds read nameplate request
        /// </summary>
        /// <param name="index">Index for searched nameplate segment</param>
        /// <returns>Bytes with request data</returns>
        internal static byte[] BuildReadNameplateRequest(int index)
        {
            using (var memoryStream = new MemoryStream(new byte[10]))
            {
                using (var writer = new BinaryWriter(memoryStream))
                {
                    writer.Write(CommandsConstants.Start);
                    writer.Write(CommandsConstants.Address);
                    writer.Write(CommandsConstants.ReadNameplateCommand);

                    // Indexes 0 to 3, as sent by ReadNameplateProcessor, become '00' to '03'.
                    var indexBytes = index.ToAsciiBytes(2);
                    writer.Write(indexBytes);
                    var checkSum = CalculateCheckSum(CommandsConstants.ReadNameplateCommand, indexBytes);
                    writer.Write(checkSum);
                    writer.Write(CommandsConstants.Stop);
                    return memoryStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Calculates checksum
        /// </summary>
        /// <param name="command">Command bytes</param>
        /// <param name="data">Additional data for the request</param>
        /// <returns>2-digit string representing a checksum value</returns>
        internal static byte[] CalculateCheckSum(byte[] command, byte[] data)
        {
            // Sums the address, command and data bytes, reduces the sum modulo 256, subtracts it
            // from 255, then encodes the result as two hex characters. Example: a sum of 0x1234
            // leaves 0x34 (52), and 255 - 52 = 203 is sent as 'CB'. The result always lies between
            // 0 and 255, so the two-character length never throws.
            var bytes = CommandsConstants.Address;
            var result = 0;
            foreach (var @byte in bytes)
            {
                result += @byte;
            }

            foreach (var @byte in command)
            {
                result += @byte;
            }

            foreach (var @byte in data)
            {
                result += @byte;
            }

            result %= 256;
            result = 255 - result;

            return result.ToAsciiBytes(2);
        }
    }
}
