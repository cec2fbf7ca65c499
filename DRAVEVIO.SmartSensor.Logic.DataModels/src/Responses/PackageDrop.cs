/*
 * Bundles several reference lists in one object: asset types, industry types, manufacturers, shaft
 * heights, bearings, configuration values and sensor types.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System.Collections.Generic;

    public class PackageDrop
    {
        public List<PackageDropAssetType> AssetTypes { get; set; }

        public List<IndustryType> IndustryTypes { get; set; }

        public List<Manufacturer> Manufacturers { get; set; }

        public List<ShaftHeight> ShaftHeights { get; set; }

        public List<Bearing> Bearings { get; set; }

        public List<ConfigurationValue> Configurations { get; set; }

        public IList<SensorTypeResponse> SensorTypes { get; set; }
    }
}
