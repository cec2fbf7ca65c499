/*
 * Holds a log file's content as a string, with a required flag saying whether that content is
 * compressed.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.AppLog
{
    public class AppLogFileContentDTO
    {
        [Required]
        public string logFileContent { get; set; }

        [Required]
        public bool isCompressed { get; set; }
    }
}
