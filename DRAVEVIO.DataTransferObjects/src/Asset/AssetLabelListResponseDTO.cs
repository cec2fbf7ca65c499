using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The AssetLabelListResponseDTO class defines the data transfer object with properties back to the caller View.
    /// </summary>
    public class AssetLabelListResponseDTO : AssetLabelResponseDTO
    {
        /// <summary>
        /// Represents assets inside a label as a list.
        /// </summary>
        public IList<AssetResponseDTO> assets { get; set; }
    }
}
