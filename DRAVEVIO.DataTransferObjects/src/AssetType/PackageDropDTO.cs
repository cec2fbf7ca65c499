using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Configurations;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    /// <summary>
    /// The reference data the app downloads after sign-in: asset types, industries, manufacturers,
    /// shaft heights, bearings, configuration values and sensor types.
    /// </summary>
    public class PackageDropDTO : BaseDTO
    {
        public List<PackageDropAssetTypeDTO> assetTypes { get; set; }

        public List<IndustryTypeDTO> industryTypes { get; set; }

        public List<ManufacturerDTO> manufacturers { get; set; }

        public List<ShaftHeightDTO> shaftHeights { get; set; }

        public List<BearingDTO> bearings { get; set; }

        public List<ConfigurationValueDTO> configurations { get; set; }

        public IList<PackageDropSensorTypeDTO> sensorTypes { get; set; }
    }
}
