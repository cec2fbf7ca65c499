/*
 * Concrete request type that adds nothing to its base, so it carries only assetPropertyType.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetPropertyRequestDTO : AssetPropertyBaseRequestDTO
    {
    }
}
