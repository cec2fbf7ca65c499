/*
 * Holds one name/value property of an asset as a child row of AssetDb, joined on AssetUniqueId. A
 * cascade read fills it into AssetDb.AssetProperties, and SQLite assigns Id on insert.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("AssetPropertyResponseDb")]
    public class AssetPropertyResponseDb
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(AssetDb))]
        public string AssetUniqueId { get; set; }

        public string AssetPropertyValue { get; set; }

        public string AssetPropertyName { get; set; }

        /// <summary>
        /// Bytes of a MeasurementUnitGroup value, per the Serialize attribute.
        /// </summary>
        [Serialize(typeof(MeasurementUnitGroup))]
        public byte[] MeasurementUnitGroup { get; set; }

        public string AssetPropertyType { get; set; }

        public int AssetPropertyPrecision { get; set; }
    }
}
