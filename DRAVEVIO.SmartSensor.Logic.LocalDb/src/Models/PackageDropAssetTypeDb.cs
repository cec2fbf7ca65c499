/*
 * Represents one asset type inside a package drop. It is a child of PackageDropDb through
 * PackageDropId and the parent of its PackageDropAssetPropertyDb rows.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("PackageDropAssetTypeDb")]
    public class PackageDropAssetTypeDb
    {
        /// <summary>
        /// AssetTypeID alone is the primary key, so there is one row per asset type no matter which
        /// package drop it belongs to.
        /// </summary>
        [PrimaryKey]
        public int AssetTypeID { get; set; }

        [ForeignKey(typeof(PackageDropDb))]
        public int PackageDropId { get; set; }

        public string AssetTypeName { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<PackageDropAssetPropertyDb> AssetProperties { get; set; }

        /// <summary>
        /// Bytes of a dictionary that maps each EventLogType to a list of subtypes, per the
        /// Serialize attribute.
        /// </summary>
        [Serialize(typeof(Dictionary<EventLogType, List<EventLogSubTypeResponse>>))]
        public byte[] EventLogSubTypes { get; set; }
    }
}
