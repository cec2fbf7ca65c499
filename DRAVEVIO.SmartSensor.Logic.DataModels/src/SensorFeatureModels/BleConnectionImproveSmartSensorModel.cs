/*
 * Four integer BLE settings: mode, advertising interval, on time and off time.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels
{
    public class BleConnectionImproveSmartSensorModel
    {
        public int BleMode { get; set; }

        public int BleAdvInterval { get; set; }

        public int BleOnTime { get; set; }

        public int BleOffTime { get; set; }
    }
}
