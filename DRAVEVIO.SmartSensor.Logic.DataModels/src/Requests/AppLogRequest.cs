using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// Log file text sent with an app log request; IsCompressed tells the receiver whether
    /// LogFileContent must be decompressed before it is read.
    /// </summary>
    public class AppLogFileContent
    {
        public string LogFileContent;

        public bool IsCompressed;
    }

    /// <summary>
    /// This class contains log details                              
    /// </summary>
    public class AppLogRequest : AppLogRequestBase
    {
        /// <summary>
        /// Gets or sets OS version
        /// </summary>
        public string OsVersion { get; set; }

        /// <summary>
        /// Gets or sets Application version
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// Gets or sets Application build type
        /// </summary>
        public string AppBuildType { get; set; }

        /// <summary>
        /// Gets or sets Log File
        /// </summary>
        public AppLogFileContent LogFile { get; set; }

        /// <summary>
        /// Gets or Sets Device UID
        /// </summary>
        public string DeviceUID { get; set; }

        /// <summary>
        /// Gets or sets Log Type
        /// </summary>
        public LogType LogType { get; set; }
    }

    /// <summary>
    /// Fields shared by every app log request; AppLogRequest adds device, version and file details
    /// on top of these.
    /// </summary>
    public class AppLogRequestBase
    {
        /// <summary>
        /// Gets or sets Log Level
        /// </summary>
        public LogLevelType LogLevel { get; set; }

        /// <summary>
        /// Gets or sets Feedback Message
        /// </summary>
        public string FeedbackMessage { get; set; }

        /// <summary>
        /// Gets or sets AttachLogFile
        /// </summary>
        public bool AttachLogFile { get; set; }
    }
}
