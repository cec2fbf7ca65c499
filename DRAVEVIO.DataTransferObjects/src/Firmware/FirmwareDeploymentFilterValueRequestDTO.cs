/*
 * Wraps one filter value of dynamic type, which validation requires to be non-null.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareDeploymentFilterValueRequestDTO : BaseDTO
    {
        [Required]
        public dynamic filterValue { get; set; }
    }
}
