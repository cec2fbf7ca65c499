/*
 * Detailed firmware view that pairs the ID and file path with three lists: measurement types,
 * sensor features and property values, each in its own response DTO.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareDetailsResponseDTO : BaseDTO
    {
        public int firmwareID { get; set; }
        public string firmwarePath { get; set; }
        public IList<FirmwareMeasurementTypeResponseDTO> measurementTypes { get; set; }
        public IList<FirmwareSensorFeatureResponseDTO> sensorFeatures { get; set; }
        public IList<FirmwarePropertyValueResponseDTO> firmwareProperties { get; set; }
    }
}
