/*
 * Shared constants naming the plain-text log file, its zipped copy and the zip's password, plus a
 * size value and a feedback address.
 */
namespace DRAVEVIO.SmartSensor.Logic.Constants
{
    public static class LogConstants
    {
        public const string FeedbackEmailAddress = "feedback@vendor.example";
        public const int TextFileSize = 10000000; //10MB
        public const string TextFileName = "LogFile.txt";
        public const string ZipFileName = "LogFile.zip";
        public const string ZipFilePassword = "<ZIP_FILE_PASSWORD>";
    }
}
