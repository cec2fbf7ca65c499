using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The AssetExtendedResponseDTO class defines the data transfer object with properties back to the caller View.
    /// </summary>
    public class AssetExtendedResponseDTO : AssetResponseDTO
    {
        /// <summary>
        /// The asset's own unique ID, kept apart from any base identifier.
        /// </summary>
        public string uniqueID { get; set; }

        public string assetGroupName { get; set; }

        public bool isGroup { get; set; }

        /// <summary>
        /// The lists below stay null unless the producer fills them; callers should treat null and
        /// empty alike.
        /// </summary>
        public IList<AssetPropertyValueResponseDTO> assetProperties { get; set; }

        public IList<AssetLabelResponseDTO> labels { get; set; }

        public IList<AssetPictureResponseDTO> assetPictures { get; set; }

        public IList<AssetMeasurementResponseDTO> measurements { get; set; }

        /// <summary>
        /// Null when no firmware data was loaded for the asset.
        /// </summary>
        public FirmwareUpdateResponseDTO firmwareUpdate { get; set; }

        public SensorDetailsResponseDTO sensor { get; set; }
    }
}
