/*
 * Abstract base for a health interval: a measurement type ID and numeric from and to bounds, all
 * marked Required.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public abstract class MeasurementHealthIntervalBaseDTO : BaseDTO
    {
        [Required]
        public int measurementTypeID { get; set; }
        [Required]
        public double valueFrom { get; set; }
        [Required]
        public double valueTo { get; set; }
    }
}
