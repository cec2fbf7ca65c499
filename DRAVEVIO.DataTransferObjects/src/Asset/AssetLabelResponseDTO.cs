using System;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The AssetLabelResponseDTO class defines the data transfer object with properties back to the caller View.
    /// </summary>
    public class AssetLabelResponseDTO : AssetLabelAddRequestDTO
    {
        /// <summary>
        /// The response repeats the label text from the add request and adds its ID and assignment
        /// time.
        /// </summary>
        public int labelID { get; set; }

        public DateTime labelAssignedOn { get; set; }
    }
}
