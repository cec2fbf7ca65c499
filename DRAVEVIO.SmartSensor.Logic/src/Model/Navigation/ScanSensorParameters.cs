/*
 * Carries the arguments for sensor scanning: the current asset, a title, the purpose of the scan,
 * sensor types to filter by, and whether the sensor data changed.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;


namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    public class ScanSensorParameters
    {
        public enum ScanSensorAction
        {
            AddAsset,
            ReplaceSensor,
            SyncMasterSlave
        }

        public AssetExtendedResponse AssetCurrent { get; set; }

        public string Title { get; set; }

        public ScanSensorAction Action { get; set; }

        public bool IsSensorDataChanged { get; set; }

        public SensorType[] FilterBySensorTypes { get; set; }
    }
}
