/*
 * Calibration request for one measurement type. The value is a nullable double, so Required can
 * reject a missing value.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementCalibrationRequestDTO : BaseDTO
    {
        [Required]
        public int measurementTypeID { get; set; }
        [Required]
        public double? value { get; set; }
    }
}
