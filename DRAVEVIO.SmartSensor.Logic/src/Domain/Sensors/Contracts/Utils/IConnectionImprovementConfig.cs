/*
 * Contract for the suggested values of a sensor type. It can test whether sensor details or config
 * data have them, apply them to a config, or express them as a sensor feature request for an
 * asset.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface IConnectionImprovementConfig
    {
        bool HasSuggestedValues(SensorDetailsResponse sensorDetails, SensorTypeResponse sensorTypeInfo);
        bool HasSuggestedValues(SensorConfigData sensorConfig, SensorTypeResponse sensorTypeInfo);
        bool ApplySuggestedValuesToConfig(SensorConfigData sensorConfig, SensorTypeResponse sensorTypeInfo);
        SensorFeatureRequest GetSuggestedValuesAsSensorFeature(AssetExtendedResponse asset, SensorTypeResponse sensorTypeInfo);
    }
}
