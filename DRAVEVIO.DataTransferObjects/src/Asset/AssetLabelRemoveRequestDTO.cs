/*
 * Request body that identifies one label, by its required labelID, to be removed.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetLabelRemoveRequestDTO : BaseDTO
    {
        [Required]
        public int labelID { get; set; }
    }
}
