/*
 * Names the keys of sensor features, which SensorConfigData and SensorCalibratedData find by
 * FeatureKey. SensorConfigData reads and writes MeasurementInterval as a number of minutes, and
 * SensorCalibratedData stores MeasuredCurrent as a float.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Constants.Network
{
    public static class SensorFeatureConstants
    {
        public const string PowerSavingMode = "PowerSavingMode";
        public const string PowerSavingTimeZone = "PowerSavingTimeZone";
        public const string PowerSavingStartTime = "PowerSavingStartTime";
        public const string PowerSavingDuration = "PowerSavingDuration";
        public const string DisablePowerSavingMode = "DisablePowerSavingMode";
        public const string PowerSavingConfiguration = "PowerSavingConfiguration";

        public const string SensorSelfTest = "SensorSelfTest";
        public const string BatteryLevel = "BatteryLevel";
        public const string BatteryPercentage = "BatteryPercentage";
        public const string ShockDetection = "ShockDetection";
        public const string RawDataCollectionRequest = "RawDataCollectionRequest";
        public const string RawDataCollectionResult = "RawDataCollectionResult";
        /// <summary>
        /// The stored string differs from the member name: it is OnDemandDataCollectionRequest.
        /// </summary>
        public const string MeasurementOnDemand = "OnDemandDataCollectionRequest";

        /// <summary>
        /// The stored key is SensorMeasurementInterval, and SensorConfigData keeps its value in
        /// minutes.
        /// </summary>
        public const string MeasurementInterval = "SensorMeasurementInterval";
        public const string MeasuredCurrent = "MeasuredCurrent";

        public const string EnableAuthentication = "EnableAuthentication";
        /// <summary>
        /// Same string as AssetPropertyConstants.MotorType.
        /// </summary>
        public const string ShaftRotationType = "ShaftRotationType";
        public const string BLEConnectionImprove = "BLEConnectionImprove";
        public const string SpeedDirectionCalibration = "SpeedDirectionCalibration";
        /// <summary>
        /// These two keys drop words from their member names: they are EnableResetSensor and
        /// EnableWriteSensorConfig.
        /// </summary>
        public const string EnableFactoryResetSensor = "EnableResetSensor";
        public const string EnableReadWriteSensorConfig = "EnableWriteSensorConfig";
        public const string FaultDetectionConfiguration = "FaultDetectionConfiguration";

        // Speed Sync Feature
        public const string EnableSpeedSync = "EnableSpeedSync";
        /// <summary>
        /// The two speed-sync keys identify the master motor, one by MAC and one by sensor
        /// identifier.
        /// </summary>
        public const string MasterMotorMAC = "MasterMotorMAC";
        public const string MasterMotorSensorIdentifier = "MasterMotorSensorIdentifier";
    }
}
