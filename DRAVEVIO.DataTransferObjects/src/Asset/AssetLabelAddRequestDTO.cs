using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The AssetLabelAddRequestDTO class defines the data transfer object with properties for assigning labels.
    /// </summary>
    public class AssetLabelAddRequestDTO : BaseDTO
    {
        /// <summary>
        /// Represents label name 
        /// </summary>
        [Required]
        public string labelValue { get; set; }
    }
}
