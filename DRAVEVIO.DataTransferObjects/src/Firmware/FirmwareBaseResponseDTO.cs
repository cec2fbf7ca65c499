/*
 * Abstract response base that adds a version string to the inherited change log.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public abstract class FirmwareBaseResponseDTO : FirmwareBaseRequestDTO
    {
        public string firmwareVersion { get; set; }
    }
}
