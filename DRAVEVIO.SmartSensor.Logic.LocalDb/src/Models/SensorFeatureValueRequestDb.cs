/*
 * Holds one feature key/value entry with its value type, timestamp and sequence number. It can
 * belong to a SensorDetailsResponseDb through SensorId and to a SensorFeatureDb through
 * SensorFeatureId.
 */
using SQLite;

using SQLiteNetExtensions.Attributes;
using System;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("SensorFeatureValueRequestDb")]
    public class SensorFeatureValueRequestDb
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// The int and string foreign keys are separate columns. Each parent reads only the rows
        /// whose matching column equals its own key.
        /// </summary>
        [ForeignKey(typeof(SensorDetailsResponseDb))]
        public int SensorId { get; set; }

        [ForeignKey(typeof(SensorFeatureDb))]
        public string SensorFeatureId { get; set; }

        public string FeatureKey { get; set; }

        public string FeatureValue { get; set; }

        public string FeatureValueType { get; set; }

        public DateTime TimeStamp { get; set; }

        public int FeatureKeySequenceNo { get; set; }
    }
}
