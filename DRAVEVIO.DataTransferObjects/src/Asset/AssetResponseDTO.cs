using System;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.DataTransferObjects.AssetType;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The AssetResponseDTO class defines the data transfer object with properties back to the caller View.
    /// </summary>
    public class AssetResponseDTO : AssetBaseResponseDTO
    {
        /// <summary>
        /// Represents  an Asset Type
        /// </summary>
        public AssetTypeDTO assetType { get; set; }

        /// <summary>
        /// Represents plant ID (nullable)
        /// </summary>
        public int? plantID { get; set; }

        /// <summary>
        /// Represents plant name (nullable)
        /// </summary>
        public string plantName { get; set; }

        /// <summary>
        /// Represents asset site identifier
        /// </summary>
        public string siteIdentifier { get; set; }

        /// <summary>
        /// Represents whether the asset is favourite by the current user
        /// </summary>
        public bool isFavourite { get; set; }

        /// <summary>
        /// Represents asset creation date
        /// </summary>
        public DateTime createdOn { get; set; }

        /// <summary>
        /// Represents asset last updated date
        /// </summary>
        public DateTime lastUpdatedOn { get; set; }

        /// <summary>
        /// Represents organization information
        /// </summary>
        public UserOrganizationResponseDTO organization { get; set; }

        /// <summary>
        /// Represents latitude location string
        /// </summary>
        public string locationLatitude { get; set; }

        /// <summary>
        /// Represents longitude location string
        /// </summary>
        public string locationLongitude { get; set; }

        /// <summary>
        /// Represents asset health status
        /// </summary>
        public HealthStatusDTO healthStatus { get; set; }

        /// <summary>
        /// Represents sensor last sync timestamp
        /// </summary>
        public DateTime? lastSyncTimeStamp { get; set; }

        /// <summary>
        /// Represents whether this asset is powertrain component or not
        /// </summary>
        public bool isPowerTrainComponent { get; set; }

        /// <summary>
        /// Represents sensor type Id
        /// </summary>
        public int sensorTypeID { get; set; }

        /// <summary>
        /// Represents sensor identifier
        /// </summary>
        public string sensorIdentifier { get; set; }
        
        /// <summary>
        /// Represents asset group ID
        /// </summary>
        public int? assetGroupID { get; set; }

        /// <summary>
        /// Represents asset responsible id, whom this asset has been tansferred to.
        /// </summary>
        public int? assetResponsibleID { get; set; }

        /// <summary>
        /// Represents asset responsible user name
        /// </summary>
        public string assetResponsibleName { get; set; }
    }
}
