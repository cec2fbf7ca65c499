/*
 * Carries the fields for adding firmware, on top of everything inherited from
 * FirmwareValidateRequestDTO.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareAddRequestDTO : FirmwareValidateRequestDTO
    {
        /// <summary>
        /// Validation rejects a version that is null, empty, whitespace only or longer than 20
        /// characters.
        /// </summary>
        [Required, MaxLength(20)]
        public string firmwareVersion { get; set; }
        public IList<FirmwarePropertyRequestDTO> firmwareProperties { get; set; }
        public string flashloaderVersion { get; set; }
        public string flashloaderContent { get; set; }
        public int? minimumFirmwareID { get; set; }
    }
}
