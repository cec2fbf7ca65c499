/*
 * Sensor helpers that build SensorFeatureRequest objects. One builds a speed rotation calibration
 * from an asset, a measurement and a direction. The other builds the features affected by an asset
 * edit request.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface ISensorUtils
    {
        SensorFeatureRequest BuildSpeedRotationCalibrationFeature(AssetExtendedResponse asset, MeasurementData measurement, SpeedRotationDirection direction);

        SensorFeatureRequest GetAffectedSensorFeaturesByEditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest);
    }
}
