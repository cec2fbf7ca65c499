using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// Represents all asset measurements grouped by measurement type group
    /// </summary>
    public class AssetMeasurementGroupResponseDTO : BaseDTO
    {
        /// <summary>
        /// Represents measurement type group name
        /// </summary>
        public string measurementTypeGroupName { get; set; }

        /// <summary>
        /// Represents measurement type group code
        /// </summary>
        public string measurementTypeGroupCode { get; set; }

        /// <summary>
        /// Represents a list of measurements belong to this group
        /// </summary>
        public List<AssetMeasurementResponseDTO> measurementTypes { get; set; }
    }
}
