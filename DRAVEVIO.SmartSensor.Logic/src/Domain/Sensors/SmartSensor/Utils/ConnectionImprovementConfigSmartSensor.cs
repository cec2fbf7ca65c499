/*
 * Compares and applies the BLE connection settings that a sensor type suggests. The nested
 * SuggestedConfigurations class reads the four values from the sensor type's TypeProperties and
 * records whether all of them were present. The comparison and apply methods check IsValid before
 * comparing or writing. Values can be checked against a sensor's reported BLEConnectionImprove
 * feature or a tag config, written into a tag config, or wrapped as a feature request through
 * FeatureFactorySmartSensor.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    public class ConnectionImprovementConfigSmartSensor : IConnectionImprovementConfig
    {
        public bool HasSuggestedValues(SensorDetailsResponse sensorDetails, SensorTypeResponse sensorTypeInfo)
        {
            // Looks up the BLEConnectionImprove feature. A missing details object, feature list or
            // feature, or a value of another type, counts as not having the suggested values.
            var connectionConfig = sensorDetails?.Features?.FirstOrDefault(p => p.FeatureKey == "BLEConnectionImprove")?.FeatureValue as BleConnectionImproveSmartSensorModel;
            if (connectionConfig == null)
                return false;

            var suggested = new SuggestedConfigurations(sensorTypeInfo);
            // When the sensor type lacks any suggested property there is nothing to compare
            // against, so the sensor is treated as already matching. The config overload below
            // uses the same rule.
            if (!suggested.IsValid)
                return true;

            return connectionConfig.BleMode == suggested.BleMode
                && connectionConfig.BleAdvInterval == suggested.BleAdvInterval
                && connectionConfig.BleOnTime == suggested.BleOnTime
                && connectionConfig.BleOffTime == suggested.BleOffTime;
        }

        public bool HasSuggestedValues(SensorConfigData config, SensorTypeResponse sensorTypeInfo)
        {
            var configValue = config.SensorData as SmartSensorTagConfig;

            var suggested = new SuggestedConfigurations(sensorTypeInfo);
            if (!suggested.IsValid)
                return true;

            return configValue.BleMode == suggested.BleMode
                && configValue.BleAdvInterval == suggested.BleAdvInterval
                && configValue.BleOnTime == suggested.BleOnTime
                && configValue.BleOffTime == suggested.BleOffTime;
        }

        /// <summary>
        /// Returns false and leaves the config untouched when suggestions are incomplete. Otherwise
        /// it overwrites the four BLE fields and returns true.
        /// </summary>
        public bool ApplySuggestedValuesToConfig(SensorConfigData config, SensorTypeResponse sensorTypeInfo)
        {
            var configValue = config.SensorData as SmartSensorTagConfig;

            var suggested = new SuggestedConfigurations(sensorTypeInfo);
            if (!suggested.IsValid)
                return false;

            // The int suggestions are narrowed by casts to the tag config's byte and short fields,
            // so they are expected to fit those types.
            configValue.BleMode = (byte)suggested.BleMode;
            configValue.BleAdvInterval = (short)suggested.BleAdvInterval;
            configValue.BleOnTime = (short)suggested.BleOnTime;
            configValue.BleOffTime = (short)suggested.BleOffTime;

            return true;
        }

        public SensorFeatureRequest GetSuggestedValuesAsSensorFeature(AssetExtendedResponse asset, SensorTypeResponse sensorTypeInfo)
        {
            var suggested = new SuggestedConfigurations(sensorTypeInfo);
            // SuggestedConfigurations derives from BleConnectionImproveSmartSensorModel, so it
            // goes in as the feature value directly. IsValid is not checked on this path.
            return FeatureFactorySmartSensor.BuildBleConnectionImprovment(asset, suggested);
        }

        /// <summary>
        /// Holds the four suggested BLE settings for one sensor type. An absent or empty property
        /// value clears IsValid.
        /// </summary>
        private class SuggestedConfigurations : BleConnectionImproveSmartSensorModel
        {
            public SuggestedConfigurations(SensorTypeResponse sensorType)
            {
                // IsValid is set to true before the lookups because each GetValue can only switch
                // it to false. Any single missing key makes the whole set invalid.
                IsValid = true;

                BleMode = GetValue(sensorType, "BLEAlwaysON");
                BleAdvInterval = GetValue(sensorType, "AdvertismentInterval");
                BleOnTime = GetValue(sensorType, "BLEOnTime");
                BleOffTime = GetValue(sensorType, "BLEOffTime");
            }

            private int GetValue(SensorTypeResponse sensorType, string key)
            {
                // The first property with a matching key wins. A null sensor type or property list
                // gives a null value.
                var value = sensorType?.TypeProperties?.FirstOrDefault(p => p.PropertyKey == key)?.PropertyValue;
                if (string.IsNullOrEmpty(value))
                    IsValid = false;

                return value.ParseInt();
            }

            public bool IsValid { get; private set; }
        }
    }
}
