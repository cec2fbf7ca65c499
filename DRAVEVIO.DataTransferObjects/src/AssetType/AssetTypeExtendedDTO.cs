namespace DRAVEVIO.DataTransferObjects.AssetType
{
    /// <summary>
    /// An asset type as a KPI template item names it.
    /// </summary>
    public class AssetTypeExtendedDTO : AssetTypeDTO
    {
    }
}
