/*
 * Parent row for a group of units, keyed by the caller-supplied MeasurementUnitGroupID.
 * MeasurementUnits is not a column; a cascade read fills it from the matching MeasurementUnitDb
 * rows.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("MeasurementUnitGroupDb")]
    public class MeasurementUnitGroupDb
    {
        [PrimaryKey]
        public int MeasurementUnitGroupID { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<MeasurementUnitDb> MeasurementUnits { get; set; }

        public string MeasurementUnitGroupName { get; set; }
    }
}
