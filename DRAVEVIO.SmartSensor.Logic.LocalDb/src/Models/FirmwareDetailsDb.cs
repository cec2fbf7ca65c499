/*
 * Parent row, keyed by FirmwareID, for three child tables that each point back through their own
 * int FirmwareID foreign key. A cascade read fills the three lists, and a cascade delete removes
 * their rows along with this one.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("FirmwareDetailsDb")]
    public class FirmwareDetailsDb
    {
        [PrimaryKey]
        public int FirmwareID { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<FirmwareMeasurementTypeDb> MeasurementTypes { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<FirmwareSensorFeatureDb> SensorFeatures { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<FirmwarePropertyDb> FirmwareProperties { get; set; }
    }
}
