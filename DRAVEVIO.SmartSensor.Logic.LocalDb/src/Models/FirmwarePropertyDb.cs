/*
 * Stores one typed property of a firmware as a child row of FirmwareDetailsDb. PropertyType is
 * saved as its enum integer. The value is saved as bytes whose Serialize attribute names only
 * object, so this model does not fix its concrete type.
 */
using SQLite;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("FirmwarePropertyDb")]
    public class FirmwarePropertyDb
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(FirmwareDetailsDb))]
        public int FirmwareID { get; set; }

        public FirmwarePropertyType PropertyType { get; set; }

        [Serialize(typeof(object))]
        public byte[] PropertyValue { get; set; }
    }
}
