/*
 * Request body for creating an asset: its type, plant, organization, identifiers, descriptive
 * text, location and optional property values.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class AddAssetRequest
    {
        public AssetTypeId AssetTypeID { get; set; }

        /// <summary>
        /// Differs from ConfigurationProfileId below only in letter case; they are separate
        /// properties, and each is set on its own.
        /// </summary>
        public int? ConfigurationProfileID { get; set; }

        public int PlantID { get; set; }

        public string UniqueID { get; set; }

        public string SensorIdentifier { get; set; }

        public DateTime CreatedOn { get; set; }

        public int OrganizationID { get; set; }

        public string AssetName { get; set; }

        public string SerialNumber { get; set; }

        public string Description { get; set; }

        public string FirmWareVersion { get; set; }

        /// <summary>
        /// Latitude and longitude are strings, so the caller does any number formatting.
        /// </summary>
        public string LocationLatitude { get; set; }

        public string LocationLongitude { get; set; }

        public bool IsFavourite { get; set; }

        public SensorType SensorTypeID { get; set; }

        public int? ConfigurationProfileId { get; set; }

        public IList<AssetPropertyValueRequest> AssetProperties { get; set; }
    }
}
