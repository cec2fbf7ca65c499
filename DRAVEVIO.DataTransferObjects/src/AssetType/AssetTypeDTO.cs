namespace DRAVEVIO.DataTransferObjects.AssetType
{
    /// <summary>
    /// An asset type: its id and display name.
    /// </summary>
    public class AssetTypeDTO : BaseDTO
    {
        public int assetTypeID { get; set; }

        public string assetTypeName { get; set; }
    }
}
