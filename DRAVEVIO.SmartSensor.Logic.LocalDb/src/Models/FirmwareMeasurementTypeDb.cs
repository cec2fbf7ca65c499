/*
 * Describes one measurement type supported by a firmware, stored as a child row of
 * FirmwareDetailsDb joined on FirmwareID.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("FirmwareMeasurementTypeDb")]
    public class FirmwareMeasurementTypeDb
    {
        /// <summary>
        /// SQLite sets this surrogate key on insert, so the same MeasurementTypeID can appear in
        /// rows for different firmwares.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(FirmwareDetailsDb))]
        public int FirmwareID { get; set; }

        public int MeasurementTypeID { get; set; }

        public string MeasurementTypeCode { get; set; }

        public string MeasurementTypeName { get; set; }

        /// <summary>
        /// Declared as a plain int, unlike the int? group ID on AssetMeasurementResponseDb, so this
        /// column cannot hold NULL.
        /// </summary>
        public int MeasurementUnitGroupID { get; set; }

        public string MeasurementUnitGroupName { get; set; }

        public string MeasurementTypeDataType { get; set; }

        public int MeasurementTypePrecision { get; set; }

        public bool IsEditable { get; set; }

        public bool IsVisible { get; set; }

        public bool IsHealthParameter { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsCumulative { get; set; }
    }
}
