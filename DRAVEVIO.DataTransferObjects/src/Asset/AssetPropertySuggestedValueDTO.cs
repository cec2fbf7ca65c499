using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// A value suggested for an asset property, with the values it implies for other properties.
    /// </summary>
    public class AssetPropertySuggestedValueDTO : BaseDTO
    {
        public object value { get; set; }

        public IList<AssetPropertyValueRequestDTO> relatedProperties { get; set; }
    }
}
