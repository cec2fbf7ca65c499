/*
 * Holds the file name and text content of one firmware and of its flashloader, with one row per
 * FirmwareId.
 */
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("FirmwareFileDb")]
    public class FirmwareFileDb
    {
        [PrimaryKey]
        public int FirmwareId { get; set; }

        public string FileName { get; set; }

        public string FirmwareContent { get; set; }

        public string FlashloaderVersion { get; set; }

        public string FlashloaderContent { get; set; }
    }
}
