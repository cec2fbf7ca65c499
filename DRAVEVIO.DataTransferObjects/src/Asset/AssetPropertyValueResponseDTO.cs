namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// Send assetPropertyDataType with the dynamic value so the client can read it as the right
    /// type.
    /// </summary>
    public class AssetPropertyValueResponseDTO : AssetPropertyBaseResponseDTO
    {
        public dynamic assetPropertyValue { get; set; }

        /// <summary>
        /// Represents AC property data type (i.e. “Decimal”, ”EpochTime”, ”Boolean”, ”String”.DateTime)
        /// </summary>
        public string assetPropertyDataType { get; set; }

        /// <summary>
        /// It determines whether or not an asset properties will be enabled on user UI and will be validated on required fields.
        /// </summary>
            public bool isEnabled { get; set; }
    }
}
