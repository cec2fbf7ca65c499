using DRAVEVIO.DataTransferObjects.User;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// An asset group with the number of assets in it.
    /// </summary>
    public class AssetGroupWithCountResponseDTO : BaseDTO
    {
        public int assetGroupID { get; set; }

        public string assetGroupName { get; set; }

        public int assetCount { get; set; }

        public int assetGroupParentID { get; set; }

        public string assetGroupParentName { get; set; }

        public UserOrganizationResponseDTO organization { get; set; }
    }
}
