/*
 * Looks up firmware records in the local database and answers questions about them: the details
 * stored for a sensor type and firmware version, whether a feature or asset property is enabled,
 * whether a firmware-update flag is set on an asset, and which measurements a firmware offers.
 * Lookups take two steps: first a firmware row matched by version, then its details row matched by
 * FirmwareID. The check methods take a FirmwareDetailsResponse, such as the one
 * GetFirmwareDetailsAsync returns. Each async method creates its own repositories, and no state is
 * shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class FirmwareUtils
    {
        public static async Task<FirmwareDetailsResponse> GetFirmwareDetailsAsync(SensorType sensorType, string firmwareVersion)
        {
            var firmwareRepository = new FirmwareRepository();
            var firmwareDetailsRepository = new FirmwareDetailsRepository();

            // Both sensor types are cast to int, so the match is on the enums' numeric values.
            var firmware =
                await firmwareRepository.FindAsync(f => (int)f.SensorType == (int)sensorType && f.FirmwareVersion == firmwareVersion);

            if (firmware != null)
            {
                var firmwareDetails = await firmwareDetailsRepository.FindAsync(d => d.FirmwareID == firmware.FirmwareID);
                return firmwareDetails;
            }

            // Null here means no firmware row matched both the sensor type and the version.
            return null;
        }

        public static bool IsFeatureSupported(FirmwareDetailsResponse firmwareDetails, string featureKey)
        {
            // A feature counts only when an entry with exactly that key exists and is enabled;
            // null details, a null feature list or no matching key all give false.
            return firmwareDetails?.SensorFeatures?.Any(p => p.FeatureTypeKey.Equals(featureKey) && p.IsEnabled) == true;
        }

        public static bool IsAssetPropertySupported(FirmwareDetailsResponse firmwareDetails, string assetPropertyKey)
        {
            if (firmwareDetails?.SensorFeatures == null)
            {
                return false;
            }
            
            var result = firmwareDetails.SensorFeatures.FirstOrDefault(p => p.FeatureTypeKey.Equals(assetPropertyKey));
            // Unlike IsFeatureSupported, an absent key means supported: a key not in the list
            // gives true, and a key listed with IsEnabled false gives false; only a missing
            // feature list gives false.
            if (result == null)
            {
                return true;
            }

            return result.IsEnabled;
        }

        public static bool HasFirmwareUpdateClearFlag(AssetExtendedResponse asset, FirmwarePropertyType flag)
        {
            var flagValue = asset?.FirmwareUpdate?.UpdateFirmwareProperties?
                                .FirstOrDefault(p => p.PropertyType == flag)?.PropertyValue;

            // A missing asset, update, property list or flag leaves the value null, which
            // Convert.ToBoolean turns into false.
            return Convert.ToBoolean(flagValue);
        }

        public static async Task<List<AssetMeasurementResponse>> GetMeasurementsTemplateAsync(string firmwareVersion, int? configProfileId)
        {
            var firmwareRepository = new FirmwareRepository();

            // Only the version string is matched here, not the sensor type.
            var firmware =
                await firmwareRepository.FindAsync(f => f.FirmwareVersion.Equals(firmwareVersion));

            if (firmware != null)
            {
                var firmwareDetailsRepository = new FirmwareDetailsRepository();

                var firmwareDetails = await firmwareDetailsRepository.FindAsync(f => f.FirmwareID == firmware.FirmwareID);
                // Keeps enabled, visible measurement types, and applies the profile filter only
                // when both a profile id and the type's profile list are present. For example,
                // configProfileId 3 keeps a type listing profiles {1, 3} and drops one listing
                // {2}, while a null id or a null list keeps the type.
                return firmwareDetails?.MeasurementTypes?
                    .Where(p =>
                        p.IsEnabled &&
                        p.IsVisible &&
                        (configProfileId != null && p.ConfigurationProfiles != null ? p.ConfigurationProfiles.Any(cp => cp.ConfigurationProfileId == configProfileId) : true))
                    .Select(m => new AssetMeasurementResponse
                        {
                            IsVisible = m.IsVisible,
                            IsCumulative = m.IsCumulative,
                            IsEditable = m.IsEditable,
                            IsHealthParameter = m.IsHealthParameter,
                            MeasurementTypeID = m.MeasurementTypeID,
                            MeasurementTypeName = m.MeasurementTypeName,
                            MeasurementTypeCode = m.MeasurementTypeCode,
                            MeasurementTypeUnitGroupID = m.MeasurementUnitGroupID,
                            MeasurementTypeUnitGroupName = m.MeasurementUnitGroupName,
                            MeasurementTypePrecision = m.MeasurementTypePrecision
                        }).ToList();
            }

            // Null, not an empty list, when no firmware has that version.
            return null;
        }
    }
}
