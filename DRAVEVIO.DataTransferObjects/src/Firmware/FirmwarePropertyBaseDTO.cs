/*
 * Abstract base that gives request and response property types a property type enum marked
 * Required.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public abstract class FirmwarePropertyBaseDTO : BaseDTO
    {
        [Required]
        public FirmwarePropertyType propertyType { get; set; }
    }
}
