/*
 * Turns asset data from the server or a nameplate form into values the app shows or sends: latest
 * measurement and sync times, the sampling interval, resource keys, number formats, the
 * installation ID, a new asset record and a serial number read from a QR code. The two time
 * families work differently. Measurement times take the latest of several sources, while sync
 * times use a fallback chain. DateTime.MinValue stands for "no time known" throughout, and
 * GetLastSyncTimeStampText turns it into the no-value text.
 */
namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using DRAVEVIO.SmartSensor.Logic.Contracts;
    using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
    using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
    using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
    using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
    using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
    using Xamarin.Forms;

    public class AssetUtils
    {
        public const int DefaultSamplingIntervalInSeconds = 3600;
        /// <summary>
        /// Resolved once, when the class is first used, so a DependencyService registration must
        /// exist before any text method runs.
        /// </summary>
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>();

        public static DateTime GetLastMeasurementDateTime(AssetExtendedResponse asset)
        {
            // Takes the latest of three candidates, so a missing source, which arrives as
            // MinValue, cannot win. For example, with an asset time of 10:00, a measurement at
            // 10:05 and commissioning at 09:00, the result is 10:05.
            DateTime assetDate = asset.LastMeasurementTimeStamp;
            // Cumulative measurements and those with an unset timestamp are left out.
            // DefaultIfEmpty makes Max return MinValue when nothing is left, instead of throwing.
            DateTime measurementDate = asset.Measurements == null
                ? DateTime.MinValue
                : asset.Measurements
                    .Where(p => !p.IsCumulative && p.TimeStamp != default(DateTime))
                    .Select(p => p.TimeStamp)
                    .DefaultIfEmpty()
                    .Max();
            // Sensor is read without a null check, so it must be set. A missing commissioning date
            // counts as MinValue.
            DateTime commissioningDate = asset.Sensor.CommissioningDate.GetValueOrDefault();
            return new[] {assetDate, measurementDate, commissioningDate}.Max();
        }

        /// <summary>
        /// Gets the last asset measurement timestamp in UTC epoch seconds. Note that this function uses the latest of <see cref="AssetExtendedResponse.LastMeasurementTimeStamp"/>, <see cref="AssetMeasurementResponse.TimeStamp"/> of the non-cumulative measurements and the sensor commissioning date.
        /// </summary>
        /// <param name="asset">The asset.</param>
        public static int GetLastMeasurementTimestamp(AssetExtendedResponse asset)
        {
            // Converts the DateTime result from the overload above into UTC epoch seconds.
            return DateUtils.GetUtcEpochSecondsFrom(GetLastMeasurementDateTime(asset));
        }

        public static DateTime GetLastMeasurementDateTime(MeasurementData measurementData)
        {
            IList<MeasurementTrendData> trendData = measurementData.TrendData;
            // With no trend data, MinValue is returned rather than letting Max throw on an empty
            // list.
            if (trendData == null || trendData.Count == 0)
            {
                return DateTime.MinValue;
            }
            // Uses the creation time of each trend point, not the time the point was taken.
            return trendData.Max(m => m.MeasurementCreatedOn);
        }

        /// <summary>
        /// Gets the last asset measurement timestamp. Note that this function returns <see cref="MeasurementData.MeasurementTakenOn"/>.
        /// </summary>
        /// <param name="measurementData">The asset.</param>
        public static DateTime GetLastSyncDateTime(MeasurementData measurementData)
        {
            DateTime result = measurementData.MeasurementTakenOn;
            return result;
        }

        public static DateTime GetLastSyncDateTime(AssetExtendedResponse asset)
        {
            DateTime lastSyncTimeStampDate = asset.LastSyncTimeStamp;
            // The server's sync time takes priority whenever it is set.
            if (lastSyncTimeStampDate != DateTime.MinValue)
            {
                return lastSyncTimeStampDate;
            }
            if (asset.Measurements != null && asset.Measurements.Any())
            {
                // The fallback includes cumulative measurements and unset timestamps, unlike
                // GetLastMeasurementDateTime.
                return asset.Measurements.Max(m => m.TimeStamp);
            }
            return DateTime.MinValue;
        }

        public static string GetLastSyncTimeStampText(AssetExtendedResponse asset, string newStatus = null)
        {
            // A non-null newStatus, such as a status in progress, replaces the computed text.
            if (newStatus != null)
            {
                return newStatus;
            }

            DateTime update = asset != null ? GetLastSyncDateTime(asset) : DateTime.MinValue;
            // A null asset and an asset with no known sync time both fall through to the no-value
            // text.
            if (asset != null && (update != DateTime.MinValue))
            {
                // The localized template takes the elapsed time since the sync as its {0}
                // argument.
                return string.Format(_localization.GetString("MeasureData_TimeValue"), update.ElapsedTimeToMinimalFormat());
            }

            return _localization.GetString("MeasureData_NoValue");
        }

        /// <summary>
        /// Gets the trend data sampling in seconds.
        /// </summary>
        /// <param name="asset">The asset.</param>
        public static int GetTrendDataSamplingInSeconds(AssetExtendedResponse asset)
        {
            int samplingIntervalInSeconds = 0; // Disable sampling if cannot read its value.

            // The feature value is held in minutes. It is converted to seconds only when a value
            // is present.
            SensorFeatureValueRequest featureResponse = SensorFeatureUtils.GetFeature(asset, "SensorMeasurementInterval");
            if (featureResponse?.FeatureValue != null)
            {
                // For example, a value of "15" gives 15 × 60 = 900 seconds. What a value that
                // cannot be parsed yields depends on TryParseInt.
                featureResponse.FeatureValue.ToString().TryParseInt(out samplingIntervalInSeconds);
                samplingIntervalInSeconds *= 60; // from minutes to seconds
            }
            else
            {
                // When the feature or its value is absent, one hour is used.
                samplingIntervalInSeconds = DefaultSamplingIntervalInSeconds;
            }

            return samplingIntervalInSeconds;
        }

        public static string CreateFormatForPrecision(int precision)
        {
            // Builds a .NET fixed-point format string, for example 2 gives "F2", which shows
            // 3.14159 as "3.14".
            return "F" + precision;
        }

        public static string BuildAssetTypeKey(AssetExtendedResponse selectedAsset)
        {
            // A null asset or asset type gives "Text_AssetType_" with nothing after it.
            return string.Format("Text_AssetType_{0}", selectedAsset?.AssetType);
        }

        public static string GetServisInstallationId(AssetExtendedResponse asset)
        {
            if (asset == null)
            {
                return null;
            }
            // Matches the property type exactly as the server spells it. Returns null when the
            // list, the property or its value is missing.
            return asset.AssetProperties?.FirstOrDefault(p => p.AssetPropertyType == "InstalationID")?.AssetPropertyValue;
        }

        public static AssetExtendedResponse BuildNewAsset(
            EditNameplateParameters parameters, int organizationId,
            string assetTypeName,
            List<AssetPropertyResponse> assetProperties = null)
        {
            // Creates a client-side asset with a fresh GUID. CreatedOn and the sensor
            // commissioning date are both set to the current UTC time, and the location is copied
            // from the plant. When no firmware version is given, a fixed default is chosen by
            // sensor type. The feature list starts empty so later lookups and updates have a list
            // to work on.
            return new AssetExtendedResponse
            {
                UniqueID = Guid.NewGuid().ToString(),
                PlantID = parameters.Plant.PlantID,
                PlantUniqueID = parameters.Plant.UniqueID,
                AssetType = parameters.SensorTypeKey.AssetType,
                SensorType = parameters.SensorTypeKey.SensorType,
                DeviceID = parameters.SensorIdentifier,
                CreatedOn = DateTime.UtcNow,
                OrganizationID = organizationId,
                AssetName = parameters.AssetName,
                AssetTypeName = assetTypeName,
                SerialNumber = parameters.SerialNumber,
                Description = parameters.Description,
                FirmwareVersion = parameters.FirmwareVersion ?? (parameters.SensorTypeKey.SensorType == SensorType.CoMoSensor ? "1.2.99" : "1.0"),
                LocationLatitude = parameters.Plant.LocationLatitude,
                LocationLongitude = parameters.Plant.LocationLongitude,
                Sensor = new SensorDetailsResponse
                {
                    CommissioningDate = DateTime.UtcNow, Features = new List<SensorFeatureValueRequest>(),
                    SensorIdentifier = parameters.SensorIdentifier
                },
                IsFavorite = false,
                IsGroup = false,
                AssetGroupID = 0,
                AssetProperties = assetProperties,
                AuthenticationID = parameters.AuthenticationID,
                ConfigurationProfileID = parameters.ConfigurationProfileID
            };
        }

        /// <summary>
        /// Extracts serial number from QR code.
        /// </summary>
        /// <param name="qrCode">MA=&lt;asset no&gt;&SN=&lt;serial no&gt;</param>
        public static string GetAssetSerialNoFromQr(string qrCode)
        {
            // Takes the text after "SN=" up to the next "&", or to the end of the string when no
            // "&" follows. For example, "MA=12&SN=34&X=1" and "MA=12&SN=34" both give "34".
            Match match = Regex.Match(qrCode, @"(?<=SN=)(.*?)(?=&)|(?<=SN=)(.*?)(?=$)");
            // Group 0 holds the whole match. When there is no "SN=", the failed match gives an
            // empty string, not null.
            string value = match.Groups[0].Value;
            return value;
        }

        /// <summary>
        /// Determines whether the specified asset is supported for serial number update.
        /// </summary>
        /// <param name="assetType">Asset type.</param>
        /// <returns> 
        ///   <c>true</c> if the AssetType is pump or motor, otherwise <c>false</c>.
        /// </returns>
        public static bool IsAssetSerialNumberSupported(AssetTypeId assetType)
        {
            return (assetType == AssetTypeId.Motor || assetType == AssetTypeId.Pump);
        }
    }
}
