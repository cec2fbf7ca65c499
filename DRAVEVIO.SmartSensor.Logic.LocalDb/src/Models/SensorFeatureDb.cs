/*
 * Groups the feature values for one sensor identifier under a caller-supplied UniqueId. The values
 * join through SensorFeatureValueRequestDb.SensorFeatureId.
 */
using System.Collections.Generic;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("SensorFeatureDb")]
    public class SensorFeatureDb
    {
        [PrimaryKey]
        public string UniqueId { get; set; }

        public string SensorIdentifier { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SensorFeatureValueRequestDb> Features { get; set; }
    }
}
