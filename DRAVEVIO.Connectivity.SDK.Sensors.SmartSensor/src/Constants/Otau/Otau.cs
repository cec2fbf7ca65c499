/*
 * Over-the-air update sizes and markers: a 16-byte file header tagged "OTAU", 4608-byte blocks,
 * 20-byte frames and sequence numbers up to 255.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Otau
{
    public class Otau
    {
        public const byte FileHeaderSize = 16;
        public const int FileBlockSize = 4608; // Each block is composed by CRC and firmware update data
        public const byte MaxFrameSize = 20;
        /// <summary>
        /// Two bytes less than MaxFrameSize.
        /// </summary>
        public const byte MaxPayload = 18;
        public const byte MaxSequenceNumber = 255;

        public const string FileHeaderOtau = "OTAU";
        public const byte MaskUpdateResetAll = 0x7;
        public const byte MaskUpdateNoReset = 0x0;
    }
}
