/*
 * Describes one property definition of an asset type in a package drop, with display, validation
 * and unit settings. It is a child row of PackageDropAssetTypeDb joined on AssetTypeID.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("PackageDropAssetPropertyDb")]
    public class PackageDropAssetPropertyDb
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Points at PackageDropAssetTypeDb.AssetTypeID, which is the parent's whole primary key,
        /// so the properties of one asset type hang off that single parent row.
        /// </summary>
        [ForeignKey(typeof(PackageDropAssetTypeDb))]
        public int AssetTypeID { get; set; }

        public string AssetPropertyDescription { get; set; }

        public int AssetPropertySequenceNr { get; set; }

        public bool IsMandatory { get; set; }

        public string AssetPropertyDataType { get; set; }

        public string AssetPropertyControlType { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsVisible { get; set; }

        public string MeasurementUnitGroupName { get; set; }

        /// <summary>
        /// AvailableValues, SuggestedValues, MeasurementUnitGroup and AssetPropertyGroups are each
        /// stored as one byte column, tagged with the type it holds.
        /// </summary>
        [Serialize(typeof(List<AssetPropertyIdentifierValue>))]
        public byte[] AvailableValues { get; set; }

        public string AssetPropertyType { get; set; }

        public string AssetPropertyName { get; set; }

        [Serialize(typeof(MeasurementUnitGroup))]
        public byte[] MeasurementUnitGroup { get; set; }

        [Serialize(typeof(List<AssetPropertySuggestedValue>))]
        public byte[] SuggestedValues { get; set; }

        public int AssetPropertyPrecision { get; set; }

        [Serialize(typeof(List<String>))]
        public byte[] AssetPropertyGroups { get; set; }

        /// <summary>
        /// The validation expression and its description are plain text, and nothing in this model
        /// checks them.
        /// </summary>
        public string ValidationExpression { get; set; }

        public string ValidationDescription { get; set; }
    }
}
