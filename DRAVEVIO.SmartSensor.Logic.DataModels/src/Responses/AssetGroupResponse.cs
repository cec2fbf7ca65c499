/*
 * Plain data for an asset group: its id and name, its asset count, its parent group's id and name,
 * and the owning organization.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class AssetGroupResponse
    {
        public int AssetGroupID { get; set; }

        public string AssetGroupName { get; set; }

        public int AssetCount { get; set; }

        public int AssetGroupParentID { get; set; }

        public string AssetGroupParentName { get; set; }

        public UserOrganizationResponse Organization { get; set; }
    }
}
