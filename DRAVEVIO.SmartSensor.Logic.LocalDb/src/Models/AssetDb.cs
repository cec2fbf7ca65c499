/*
 * Maps one asset to a row of the AssetDb table keyed by the string UniqueID. SQLite-net attributes
 * define the columns, and SQLiteNetExtensions attributes define the related rows.
 * AssetPropertyResponseDb, AssetMeasurementResponseDb and SensorDetailsResponseDb rows point back
 * through their AssetUniqueId foreign key. With CascadeOperation.All, the library's WithChildren
 * calls can insert, read and delete those rows together with the asset. Composite values are kept
 * as byte arrays, and each is tagged with a Serialize attribute naming the type it holds.
 */
using System;
using System.Collections.Generic;
using SQLite;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("AssetDb")]
    public class AssetDb
    {
        /// <summary>
        /// The key is not auto-incremented, so the caller must supply it before insert, and a
        /// second row with the same UniqueID conflicts with this one. Child tables join on this
        /// string, not on AssetID.
        /// </summary>
        [PrimaryKey]
        public string UniqueID { get; set; }

        public int AssetID { get; set; }

        public string DeviceID { get; set; }

        public string AssetName { get; set; }

        public string SerialNumber { get; set; }

        public string Description { get; set; }

        public int PlantID { get; set; }

        public string PlantUniqueID { get; set; }

        public string PlantName { get; set; }

        public int? AssetGroupID { get; set; }

        public AssetTypeId AssetType { get; set; }

        public SensorType SensorType { get; set; }

        public string AssetTypeName { get; set; }

        public bool IsGroup { get; set; }

        public bool IsFavorite { get; set; }

        /// <summary>
        /// Stored as bytes; the attribute names FirmwareUpdateResponse as the held type.
        /// AssetPictures and Labels follow the same pattern.
        /// </summary>
        [Serialize(typeof(FirmwareUpdateResponse))]
        public byte[] FirmwareUpdate { get; set; }

        [Serialize(typeof(List<AssetPictureResponse>))]
        public byte[] AssetPictures { get; set; }

        public SensorRange SensorRange { get; set; }

        public BatteryLevel BatteryLevel { get; set; }

        public AssetHealthStatus HealthStatus { get; set; }

        public string AssetInfo { get; set; }

        [Serialize(typeof(List<string>))]
        public byte[] Labels { get; set; }

        public DateTime LastSyncTimeStamp { get; set; }

        public DateTime LastMeasurementTimeStamp { get; set; }

        /// <summary>
        /// Relationship properties are not table columns. A read with children fills this list from
        /// the AssetPropertyResponseDb rows whose AssetUniqueId equals UniqueID; a plain read
        /// leaves it null.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<AssetPropertyResponseDb> AssetProperties { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<AssetMeasurementResponseDb> Measurements { get; set; }

        public string FirmwareVersion { get; set; }

        public string LocationLatitude { get; set; }

        public string LocationLongitude { get; set; }

        /// <summary>
        /// One-to-one with the foreign key on the SensorDetailsResponseDb side, so the asset row
        /// itself holds no sensor column.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public SensorDetailsResponseDb Sensor { get; set; }

        public DateTime CreatedOn { get; set; }

        public DateTime LastUpdatedOn { get; set; }

        public int OrganizationID { get; set; }

        public bool IsDeleted { get; set; }

        public string AuthenticationID { get; set; }

        public int? ConfigurationProfileID { get; set; }

        public int AssetResponsibleID { get; set; }

        public string AssetResponsibleName { get; set; }
    }
}
