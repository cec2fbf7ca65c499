namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The value is dynamic because its real type depends on the property's data type.
    /// </summary>
    public class AssetPropertyValueRequestDTO : AssetPropertyBaseRequestDTO
    {
        /// <summary>
        /// Represents the AC property value.
        /// </summary>
        public dynamic assetPropertyValue { get; set; }
    }
}
