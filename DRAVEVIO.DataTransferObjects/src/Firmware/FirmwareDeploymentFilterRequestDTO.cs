/*
 * Describes one deployment filter with a required filter type and a required list of values.
 * Required rejects only a null list, so an empty list still passes validation.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareDeploymentFilterRequestDTO : BaseDTO
    {
        [Required]
        public FirmwareDeploymentFilterType filterType { get; set; }
        [Required]
        public IList<FirmwareDeploymentFilterValueRequestDTO> filterValues { get; set; }
    }
}
