/*
 * Maps an asset type ID to its name, with one row per caller-supplied AssetTypeID.
 */
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("AssetTypeDb")]
    public class AssetTypeDb
    {
        [PrimaryKey]
        public int AssetTypeID { get; set; }

        public string AssetTypeName { get; set; }
    }
}
