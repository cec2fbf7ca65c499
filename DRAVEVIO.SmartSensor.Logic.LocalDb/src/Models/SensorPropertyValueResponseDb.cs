/*
 * Stores one key/name/value property of a sensor, with its visibility and data type, as a child
 * row of SensorDetailsResponseDb. SensorId holds that parent's auto-incremented Id.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("SensorPropertyValueResponseDb")]
    public class SensorPropertyValueResponseDb
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(SensorDetailsResponseDb))]
        public int SensorId { get; set; }

        public string PropertyKey { get; set; }

        public string PropertyName { get; set; }

        public string PropertyValue { get; set; }

        public bool PropertyIsVisible { get; set; }

        public string PropertyDataType { get; set; }
    }
}
