/*
 * SQLite row keyed by AssetID that holds a registered asset's name, serial number and sensor
 * identifier.
 */
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{

    [Table("AssetRegisteredDb")]
    public class AssetRegisteredDb
    {
        [PrimaryKey]
        public int AssetID { get; set; }

        public string AssetName { get; set; }

        public string SerialNumber { get; set; }

        public string SensorIdentifier { get; set; }
    }
}
