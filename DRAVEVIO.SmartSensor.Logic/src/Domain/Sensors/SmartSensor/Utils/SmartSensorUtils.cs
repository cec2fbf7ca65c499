using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    /// <summary>
    /// Sensor rules for the SmartSensor: the speed rotation direction is calibrated from a
    /// measurement taken on demand; no sensor feature follows from an asset edit.
    /// </summary>
    public class SmartSensorUtils : ISensorUtils
    {
        /// <summary>
        /// The measurement holds the direction the sensor sees (RefDirection, 0 or 1) while the
        /// motor turns the way the user names; the feature is 0 when the two agree and 1 when the
        /// sensor's direction must be turned over. No measured direction gives null.
        /// </summary>
        public SensorFeatureRequest BuildSpeedRotationCalibrationFeature(AssetExtendedResponse asset, MeasurementData measurement, SpeedRotationDirection direction)
        {
            var measuredDirection = measurement?.TrendData?.LastOrDefault()?.TrendValues?
                .FirstOrDefault(v => v.MeasurementTypeCode == MeasurementsMapperSmartSensor.TrendKeys.SpeedDirection)?.Value;
            if (measuredDirection == null)
            {
                return null;
            }

            var value = ParseUtils.ParseInt(measuredDirection) == (int)direction ? 0 : 1;
            return FeatureFactorySmartSensor.BuildSpeedDirectionCalibrationFeature(asset, value);
        }

        public SensorFeatureRequest GetAffectedSensorFeaturesByEditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest)
        {
            return null;
        }
    }
}
