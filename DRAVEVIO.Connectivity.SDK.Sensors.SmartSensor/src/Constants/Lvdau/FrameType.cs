/*
 * Frame kind codes: none (0x00), raw sensor data or processed data.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau
{
    internal class FrameType
    {
        internal const byte None = 0x00;
        internal const byte RawData = 0x01;
        internal const byte ProcessedData = 0x02;
    }
}
