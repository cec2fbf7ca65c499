using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.SensorType;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    /// <summary>
    /// A configuration profile of a sensor type: the asset type it fits and the measurement types it reads.
    /// </summary>
    public class PackageDropConfigurationProfileDTO : ConfigurationProfileDTO
    {
        public int assetTypeID { get; set; }

        public string assetTypeName { get; set; }

        public IList<MeasurementTypeDTO> measurementTypes { get; set; }
    }
}
