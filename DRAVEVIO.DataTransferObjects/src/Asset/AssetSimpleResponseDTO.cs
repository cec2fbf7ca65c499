namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The AssetSimpleResponseDTO class defines the data transfer object with properties back to the caller View.
    /// </summary>
    public class AssetSimpleResponseDTO : AssetBaseResponseDTO
    {
        /// <summary>
        /// Represents sensor identifier
        /// </summary>
        public string sensorIdentifier { get; set; }
    }
}
