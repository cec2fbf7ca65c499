/*
 * SQLite table row for one change log entry, holding the change method, entity type, entity id and
 * a parameter with its type name as strings. The nullable Id is auto-incremented, so SQLite
 * assigns it on insert.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels;
using SQLite;
using SQLiteNetExtensions.Attributes;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("ChangeLogDb")]
    public class ChangeLogDb
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public ChangeMethod Method { get; set; }

        public EntityType Type { get; set; }

        public string EntityId { get; set; }

        public string Parameter { get; set; }

        public string ParameterType { get; set; }
    }
}
