/*
 * Plain data for an asset summary. It uses the same names as part of AssetExtendedResponse, but as
 * ordinary auto-properties rather than dictionary entries.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System;
    using Enums;

    public class AssetResponse
    {
        public int AssetID { get; set; }

        public string AssetName { get; set; }

        public string SerialNumber { get; set; }

        public string Description { get; set; }

        public AssetTypeId AssetType { get; set; }

        public SensorType SensorType { get; set; }

        public string AssetTypeName { get; set; }

        public int PlantID { get; set; }

        public bool IsFavorite { get; set; }

        public DateTime CreatedOn { get; set; }

        public DateTime LastUpdatedOn { get; set; }

        public int OrganizationID { get; set; }

        /// <summary>
        /// Coordinates are strings here as well.
        /// </summary>
        public string LocationLatitude { get; set; }

        public string LocationLongitude { get; set; }

        /// <summary>
        /// This is the AssetHealthStatus enum directly, not the HealthStatus class that
        /// AssetMeasurementResponse uses.
        /// </summary>
        public AssetHealthStatus HealthStatus { get; set; }

        public DateTime LastSyncTimeStamp { get; set; }
    }
}
