/*
 * Pairs a property type with a dynamic value that must not be null.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwarePropertyRequestDTO : FirmwarePropertyBaseDTO
    {
        [Required]
        public dynamic propertyValue { get; set; }
    }
}
