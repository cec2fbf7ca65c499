using System;
namespace DRAVEVIO.DataTransferObjects.AppLog
{
    /// <summary>
    /// A stored log entry as it is sent back to callers.
    /// </summary>
    public class AppLogResponseDTO : AppLogBaseDTO
    {
        /// <summary>
        /// Represent app log ID
        /// </summary>
        public int logID { get; set; }

        /// <summary>
        /// Represent log message
        /// </summary>
        public string logMessage { get; set; }

        /// <summary>
        /// Represent module name
        /// </summary>
        public string module { get; set; }

        /// <summary>
        /// Represent method name
        /// </summary>
        public string method { get; set; }

        /// <summary>
        /// Represent error string if any
        /// </summary>
        public string error { get; set; }

        /// <summary>
        /// Represent timestamp
        /// </summary>
        public DateTime timestamp { get; set; }

        /// <summary>
        /// Represent user ID
        /// </summary>
        public int? userID { get; set; }

        /// <summary>
        /// Represent user name
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// Represent trace call stack if any
        /// </summary>
        public string trace { get; set; }

        /// <summary>
        /// Represents device type
        /// </summary>
        public string deviceType { get; set; }

        /// <summary>
        /// Represent whether a log attachment exists or not.
        /// </summary>
        public bool hasAttachment { get; set; }
    }
}
