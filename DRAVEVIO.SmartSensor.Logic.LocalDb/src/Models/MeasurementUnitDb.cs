/*
 * Represents one unit inside a measurement unit group, joined by MeasurementUnitGroupId to
 * MeasurementUnitGroupDb. It holds a symbol, a standard stored as an enum integer and a decimal
 * conversion rate.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("MeasurementUnitDb")]
    public class MeasurementUnitDb
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(MeasurementUnitGroupDb))]
        public int MeasurementUnitGroupId { get; set; }

        public string MeasurementUnitSymbol { get; set; }

        public MeasurementUnitStandard MeasurementUnitStandard { get; set; }

        public decimal MeasurementUnitConversionRate { get; set; }
    }
}
