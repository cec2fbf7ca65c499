/*
 * Response form of a sensor feature that adds its display name, data type, sequence number and a
 * list of hardware variances.
 */
using DRAVEVIO.DataTransferObjects.Sensor;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareSensorFeatureResponseDTO : FirmwareSensorFeatureRequestDTO
    {
        public string featureTypeName { get; set; }
        public string featureDataType { get; set; }
        public int featureKeySequenceNo { get; set; }
        public IList<HardwareVarianceResponseDTO> hardwareVariances { get; set; }
    }
}
