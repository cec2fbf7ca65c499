using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// Moves an asset into another asset group.
    /// </summary>
    public class AssetToGroupRequestDTO : BaseDTO
    {
        /// <summary>
        /// Represents an asset group ID, it's required field. Specify any asset group ID that belongs to the responsible person.
        /// </summary>
        [Required]
        public int assetGroupID { get; set; }
    }
}
