/*
 * Identifies a sensor kind as a pair of sensor type and asset type, with value equality and shared
 * presets.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Models
{
    public class SensorTypeKey
    {
        /// <summary>
        /// CoMoMotor and CoMoPump differ only by asset type. Each preset is one shared instance
        /// with public setters, so assigning to it changes it everywhere.
        /// </summary>
        public static readonly SensorTypeKey SmartSensor = New(SensorType.SmartSensor, AssetTypeId.Motor);
        public static readonly SensorTypeKey Pump = New(SensorType.Pump, AssetTypeId.Pump);
        public static readonly SensorTypeKey Edwin = New(SensorType.Edwin, AssetTypeId.Bearing);
        public static readonly SensorTypeKey Ambient = New(SensorType.Ambient, AssetTypeId.Ambient);
        public static readonly SensorTypeKey CoMoMotor = New(SensorType.CoMoSensor, AssetTypeId.Motor);
        public static readonly SensorTypeKey CoMoPump = New(SensorType.CoMoSensor, AssetTypeId.Pump);
        public static readonly SensorTypeKey EcmDrive = New(SensorType.EcmDrive, AssetTypeId.EcmDrive);

        public SensorType SensorType { get; set; }
        public AssetTypeId AssetType { get; set; }

        public override bool Equals(object obj)
        {
            var type = obj as SensorTypeKey;
            // A null or foreign argument makes type null, so the comparison fails and Equals
            // returns false.
            return SensorType == type?.SensorType && AssetType == type?.AssetType;
        }

        public override int GetHashCode()
        {
            // With sensor value 2 and asset value 5 the hash is 2005; pairs stay distinct while
            // asset values lie between 0 and 999.
            return SensorType.GetHashCode()*1000 + AssetType.GetHashCode();
        }

        private SensorTypeKey() { }

        public static SensorTypeKey New(SensorType sensorType, AssetTypeId assetType)
        {
            return new SensorTypeKey() {SensorType = sensorType, AssetType = assetType};
        }
    }
}
