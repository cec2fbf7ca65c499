/*
 * Stores one measurement entry of an asset as a child row of AssetDb. It links by AssetUniqueId to
 * AssetDb.UniqueID, and a cascade read loads it into AssetDb.Measurements.
 */
using System;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("AssetMeasurementResponseDb")]
    public class AssetMeasurementResponseDb
    {
        /// <summary>
        /// SQLite assigns this surrogate key on insert. UniqueID below is a plain column with no
        /// unique constraint here.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(AssetDb))]
        public string AssetUniqueId { get; set; }

        public string UniqueID { get; set; }

        /// <summary>
        /// Bytes of a HealthStatus value, per the Serialize attribute.
        /// </summary>
        [Serialize(typeof(HealthStatus))]
        public byte[] HealthStatus { get; set; }

        public bool IsCumulative { get; set; }

        public bool IsEditable { get; set; }

        public bool IsVisible { get; set; }

        public bool IsHealthParameter { get; set; }

        public string MeasurementTypeCode { get; set; }

        public int MeasurementTypeID { get; set; }

        public string MeasurementTypeName { get; set; }

        public int MeasurementTypePrecision { get; set; }

        public int? MeasurementTypeUnitGroupID { get; set; }

        public string MeasurementTypeUnitGroupName { get; set; }

        public string MeasurementValue { get; set; }

        public bool IsCalibrationEnabled { get; set; }

        /// <summary>
        /// Nullable, so a missing calibration is stored as NULL rather than zero.
        /// </summary>
        public double? MeasurementCalibration { get; set; }

        public QualityIndex QualityFlag { get; set; }

        public DateTime? TimeStamp { get; set; }
    }
}
