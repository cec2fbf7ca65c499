/*
 * Measurement upload for an asset, adding an asset ID marked Required to the base fields.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementAddRequestDTO : MeasurementBaseAddRequestDTO
    {
        [Required]
        public int assetID { get; set; }
    }
}
