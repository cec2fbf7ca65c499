using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The fields an asset request carries whether the asset is added or edited.
    /// </summary>
    public abstract class AssetBaseRequestDTO : BaseDTO
    {
        public string assetName { get; set; }

        public string serialNumber { get; set; }

        public string description { get; set; }

        public string locationLatitude { get; set; }

        public string locationLongitude { get; set; }

        public IList<AssetPropertyValueRequestDTO> assetProperties { get; set; }
    }
}
