/*
 * Asset responses derive from this abstract class, which adds only these settable fields to
 * BaseDTO.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The fields every asset response carries.
    /// </summary>
    public abstract class AssetBaseResponseDTO : BaseDTO
    {
        public int assetID { get; set; }

        public string assetName { get; set; }

        public string serialNumber { get; set; }

        public string description { get; set; }

        /// <summary>
        /// Nullable, unlike assetID, so a response may carry no profile id.
        /// </summary>
        public int? configurationProfileID { get; set; }
    }
}
