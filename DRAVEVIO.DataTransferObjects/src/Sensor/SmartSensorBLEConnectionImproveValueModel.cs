/*
 * Four integer settings named BleMode, BleAdvInterval, BleOnTime and BleOffTime, with no units
 * given.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SmartSensorBLEConnectionImproveValueModel
    {
        public int BleMode { get; set; }
        public int BleAdvInterval { get; set; }
        public int BleOnTime { get; set; }
        public int BleOffTime { get; set; }
    }
}
