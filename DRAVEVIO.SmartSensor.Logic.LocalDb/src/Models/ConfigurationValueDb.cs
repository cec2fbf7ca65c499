/*
 * Stores one configuration value per AppConfigKey and links it to its PackageDropDb through
 * PackageDropId. Because the enum is the whole primary key, each key has at most one row across
 * all package drops.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using SQLite;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("ConfigurationValueDb")]
    public class ConfigurationValueDb
    {
        [PrimaryKey]
        public AppConfigKey Type { get; set; }

        [ForeignKey(typeof(PackageDropDb))]
        public int PackageDropId { get; set; }

        [Serialize(typeof(object))]
        public byte[] Value { get; set; }
    }
}
