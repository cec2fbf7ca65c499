using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// One stored rendition of a picture, one entry for each PictureSize.
    /// </summary>
    public class AssetPicturePathResponseDTO : BaseDTO
    {
        /// <summary>
        /// Picture size
        /// </summary>
        public PictureSize size { get; set; }

        /// <summary>
        /// Picture path.
        /// </summary>
        public string path { get; set; }
    }
}
