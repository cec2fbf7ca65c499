namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System.Collections.Generic;

    using DRAVEVIO.DataTransferObjects.Asset;

    /// <summary>
    /// response dto for Sensor
    /// </summary>
    public class SensorExtendedResponseDTO : SensorResponseDTO
    {
        /// <summary>
        /// Asset properties
        /// </summary>
        public IList<AssetPropertyValueResponseDTO> assetProperties { get; set; }
    }
}
