/*
 * Adds the picture's file content, as a string, to the inherited unique ID and type.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetPictureRequestDTO : AssetPictureBaseDTO
    {
        public string fileContent { get; set; }
    }
}
