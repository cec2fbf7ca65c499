/*
 * Byte identifiers for processed-data frames, one for each read or write exchange with the sensor,
 * with None (0x00) meaning no frame.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau
{
    internal class FrameProcessedId
    {
        internal const byte None = 0x00;
        internal const byte CumulativeRead = 0x01;
        internal const byte TrendRead = 0x02;
        internal const byte TimeWrite = 0x03;
        internal const byte NameplateRead = 0x04;
        internal const byte NameplateWrite = 0x05;
        internal const byte MacRead = 0x06;
        internal const byte FirmwareRead = 0x07;
        internal const byte ConfigRead = 0x08;
        internal const byte ConfigWrite = 0x09;
        internal const byte UidRead = 0x0a;
        /// <summary>
        /// The on-demand trend has its own id, separate from TrendRead (0x02).
        /// </summary>
        internal const byte TrendOnDemand = 0x0c;
        internal const byte WriteCalibratedData = 0x0d;
        internal const byte ReadCalibratedData = 0x0e;
    }
}
