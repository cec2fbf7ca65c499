using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Models;
using System;
using System.IO;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils
{
    public static class OtauUtils
    {
        /// <summary>
        /// Decodes the OTAU file header.
        /// </summary>
        /// <param name="fileContent">Content of the file.</param>
        /// <returns>OtauFileHeader.</returns>
        public static OtauFileHeader DecodeFileHeader(byte[] fileContent)
        {
            try
            {
                var fileHeader = new OtauFileHeader();

                // Only the first 16 bytes are read: 4 header code, 3 firmware version, 1 option
                // byte, 4 timestamp, 4 image size. A shorter file makes a read throw, which is
                // caught below and yields null.
                using (var memStreamHeader = new MemoryStream(fileContent.Take(16).ToArray()))
                using (var br = new BinaryReader(memStreamHeader))
                {
                    // Header code
                    var headerCode = StringUtils.ToString(br.ReadBytes(4));
                    // A header code that does not match returns null, the same result as a read
                    // failure, so callers cannot tell the two apart.
                    if (!IsValidHeaderCode(headerCode)) return null;

                    // Firmware version
                    var firmwareVersion = br.ReadBytes(3);
                    fileHeader.FirmwareVersion = StringUtils.ToString(firmwareVersion);

                    // Erase options and application type
                    var eraseAndTypeOptions = br.ReadByte();
                    // The low 7 bits hold the erase options and the top bit holds the application
                    // type; for example 0x85 gives EraseOptions 5 and ApplicationType 1.
                    fileHeader.EraseOptions = (byte)(eraseAndTypeOptions & 127);
                    fileHeader.ApplicationType = (byte)((eraseAndTypeOptions >> 7) & 1);

                    // Timestamp
                    var secondsFrom2000 = ByteUtils.ToBigEndian(br.ReadInt32());
                    // Seconds are widened to milliseconds with a long multiply so that large
                    // second counts do not overflow int; the value stays relative to the file's
                    // own epoch and is not converted to a date here.
                    fileHeader.Timestamp = secondsFrom2000 * 1000L;

                    // File size
                    fileHeader.ImageSize = ByteUtils.ToBigEndian(br.ReadInt32());
                }

                return fileHeader;
            }
            catch (Exception e)
            {
                LogUtils.Log(e.ToString());
            }

            return null;
        }

        /// <summary>
        /// Determines whether [is valid header code] [the specified header code].
        /// </summary>
        /// <param name="headerCode">The header code.</param>
        /// <returns><c>true</c> if [is valid header code] [the specified header code]; otherwise, <c>false</c>.</returns>
        private static bool IsValidHeaderCode(string headerCode)
        {
            // The comparison ignores case, so "otau" and "Otau" are accepted as well.
            return "OTAU".Equals(headerCode.ToUpperInvariant());
        }
    }
}
