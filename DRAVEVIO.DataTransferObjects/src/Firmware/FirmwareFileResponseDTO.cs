/*
 * Returns the name and content of a firmware file, together with the flashloader's version and
 * content.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareFileResponseDTO : BaseDTO
    {
        public string fileName { get; set; }
        public string firmwareContent { get; set; }
        public string flashloaderVersion { get; set; }
        public string flashloaderContent { get; set; }
    }
}
