/*
 * One measurement value keyed by type code. Both are required strings, so empty or whitespace
 * values fail validation.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementRequestDTO : BaseDTO
    {
        [Required]
        public string measurementTypeCode { get; set; }
        [Required]
        public string value { get; set; }
    }
}
