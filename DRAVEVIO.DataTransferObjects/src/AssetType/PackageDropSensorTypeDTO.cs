using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Sensor;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    /// <summary>
    /// A sensor type with its properties and the configuration profiles it offers.
    /// </summary>
    public class PackageDropSensorTypeDTO : BaseDTO
    {
        public int sensorTypeID { get; set; }

        public string name { get; set; }

        public string description { get; set; }

        public IList<SensorPropertyValueResponseDTO> typeProperties { get; set; }

        public IList<PackageDropConfigurationProfileDTO> configurationProfiles { get; set; }
    }
}
