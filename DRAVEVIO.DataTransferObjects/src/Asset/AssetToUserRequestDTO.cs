using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// Hands an asset to another user, looked up by user name.
    /// </summary>
    public class AssetToUserRequestDTO : BaseDTO
    {
        /// <summary>
        /// Represents user name of the person who is supposed to be the new responsible person of this asset.
        /// </summary>
        [Required]
        public string userName { get; set; }
    }
}
