/*
 * Measurement upload addressed by sensor, adding an optional identifier string and a sensor type
 * ID to the base fields.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementSensorAddRequestDTO : MeasurementBaseAddRequestDTO
    {
        public string sensorIdentifier { get; set; }
        [Required]
        public int sensorTypeID { get; set; }
    }
}
