using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.AppLog
{
    /// <summary>
    /// A log upload from a client app, with device, version and feedback fields.
    /// </summary>
    public class AppLogRequestDTO : AppLogBaseDTO
    {
        /// <summary>
        /// Represent OS version
        /// </summary>
        [Required]
        public string osVersion { get; set; }

        /// <summary>
        /// Represent app version
        /// </summary>
        [Required]
        public string appVersion { get; set; }

        /// <summary>
        /// Represent app build type
        /// </summary>
        public string appBuildType { get; set; }

        /// <summary>
        /// Represent user feedback message
        /// </summary>
        public string feedbackMessage { get; set; }

        /// <summary>
        /// Optional; a report may come without an attached file.
        /// </summary>
        public AppLogFileContentDTO logFile { get; set; }
    }
}
