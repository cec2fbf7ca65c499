/*
 * Decides whether the fault detection configuration feature must be sent again to an Edwin sensor
 * after an asset is edited. GetAffectedSensorFeaturesByEditAsset builds that feature first. It
 * then reads the bearing part number and the nominal speed from the stored asset and from the edit
 * request through the two GetAssetPropertyValue overloads. It returns the feature only when either
 * value differs.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Helpers;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class EdwinUtils : ISensorUtils
    {
        public SensorFeatureRequest BuildSpeedRotationCalibrationFeature(AssetExtendedResponse asset, MeasurementData measurement, SpeedRotationDirection direction)
        {
            return null;
        }

        public SensorFeatureRequest GetAffectedSensorFeaturesByEditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest)
        {
            // The feature is built before the null check so that a null edit request still returns
            // it; the false argument is passed to the factory as it stands.
            var faultDetectionFeature = FeatureFactoryEdwin.BuildFaultDetectionConfigFeature(asset, false);

            if (editRequest == null)
            {
                return faultDetectionFeature;
            }

            // Both sides are compared as strings, so a property present on one side and missing on
            // the other counts as a change; for example, a stored part number "6205" against an
            // edit request without that property returns the feature, while two missing values
            // compare equal.
            var bearingPartNumber = GetAssetPropertyValue(asset?.AssetProperties, "Bearing_PartNumber");
            var updatedBearingPartNumber = GetAssetPropertyValue(editRequest?.AssetProperties, "Bearing_PartNumber");

            var nominalSpped = GetAssetPropertyValue(asset?.AssetProperties, "Bearing_NominalSpeed");
            var updatedNominalSpeed = GetAssetPropertyValue(editRequest?.AssetProperties, "Bearing_NominalSpeed");

            // Uses ordinal string equality; when neither value changed, null is returned and no
            // feature is reported as affected.
            return (updatedBearingPartNumber != bearingPartNumber || updatedNominalSpeed != nominalSpped) ? faultDetectionFeature : null;
        }

        private string GetAssetPropertyValue(IEnumerable<AssetPropertyResponse> assetProperties, string assetPropertyType)
        {
            if (assetProperties == null)
            {
                return null;
            }

            // Takes the first property of the given type, so any later duplicates are ignored; a
            // missing property yields null.
            return assetProperties.FirstOrDefault(p => p.AssetPropertyType == assetPropertyType)?.AssetPropertyValue;
        }

        private string GetAssetPropertyValue(IEnumerable<AssetPropertyValueRequest> assetProperties, string assetPropertyType)
        {
            if (assetProperties == null)
            {
                return null;
            }

            // Request values are turned into strings with ToString so they compare with the string
            // values of the response overload; a null value stays null.
            return assetProperties.FirstOrDefault(p => p.AssetPropertyType == assetPropertyType)?.AssetPropertyValue?.ToString();
        }
    }
}
