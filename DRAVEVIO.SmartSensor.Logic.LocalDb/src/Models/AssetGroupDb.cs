/*
 * SQLite row for one asset group, storing its parent group and organization by ID and name as flat
 * columns next to an asset count.
 */
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("AssetGroupDb")]
    public class AssetGroupDb
    {
        [PrimaryKey]
        public int AssetGroupID { get; set; }

        public string AssetGroupName { get; set; }

        public int AssetCount { get; set; }

        public int AssetGroupParentID { get; set; }

        public string AssetGroupParentName { get; set; }

        public int OrganizationID { get; set; }

        public string OrganizationName { get; set; }

        public bool IsPrivateOrgarnization { get; set; }
    }
}
