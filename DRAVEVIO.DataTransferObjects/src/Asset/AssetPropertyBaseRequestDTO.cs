/*
 * Abstract root of the asset property objects, holding only the property type as a string.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public abstract class AssetPropertyBaseRequestDTO : BaseDTO
    {
        public string assetPropertyType { get; set; }
    }
}
