/*
 * Holds the header fields of a firmware image file (version, erase options, application type,
 * timestamp and image size) as plain settable properties.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Models
{
    public class OtauFileHeader
    {
        public String FirmwareVersion { get; set; }
        public byte EraseOptions { get; set; }
        public byte ApplicationType { get; set; }
        public long Timestamp { get; set; }
        public int ImageSize { get; set; }
    }
}
