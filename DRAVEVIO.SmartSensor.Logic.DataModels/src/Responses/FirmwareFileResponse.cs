/*
 * Carries a firmware file's id and name, the firmware and flashloader content as strings, and the
 * flashloader version.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class FirmwareFileResponse
    {
        public int FirmwareId { get; set; }

        public string FileName { get; set; }

        public string FirmwareContent { get; set; }

        public string FlashloaderVersion { get; set; }

        public string FlashloaderContent { get; set; }
    }
}
