using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.EventLog;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    /// <summary>
    /// An asset type with its properties and the event subtypes per event type.
    /// </summary>
    public class PackageDropAssetTypeDTO : BaseDTO
    {
        public int assetTypeID { get; set; }

        public List<PackageDropAssetPropertyDTO> assetProperties { get; set; }

        public Dictionary<EventLogType, List<EventLogSubTypeResponseDTO>> eventLogSubTypes { get; set; }

        public string assetTypeName { get; set; }
    }
}
