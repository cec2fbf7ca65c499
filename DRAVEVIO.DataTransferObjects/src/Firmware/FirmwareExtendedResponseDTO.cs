/*
 * Firmware response extended with the list of property values attached to the firmware.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareExtendedResponseDTO : FirmwareResponseDTO
    {
        public IList<FirmwarePropertyValueResponseDTO> firmwareProperties { get; set; }
    }
}
