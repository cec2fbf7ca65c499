/*
 * Sensor type extended with its property values and a list of configuration profiles.
 */
using DRAVEVIO.DataTransferObjects.Sensor;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.SensorType
{
    public class SensorTypeResponseDTO : SensorTypeDTO
    {
        public IList<SensorPropertyValueResponseDTO> typeProperties { get; set; }
        public IList<ConfigurationProfileDTO> configurationProfiles { get; set; }
    }
}
