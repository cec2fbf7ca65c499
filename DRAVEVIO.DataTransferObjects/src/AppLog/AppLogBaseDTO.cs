/*
 * Abstract base for the app log request and response objects: the device UID and log type are
 * marked Required, while the log level is not.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.AppLog
{
    public abstract class AppLogBaseDTO
    {
        [Required]
        public string deviceUID { get; set; }

        [Required]
        public LogType logType { get; set; }

        public LogLevel logLevel { get; set; }
    }
}
