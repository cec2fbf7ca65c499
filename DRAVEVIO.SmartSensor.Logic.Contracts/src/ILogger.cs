using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    /// <summary>
    /// The app's log; the caller's file and method are filled in by the compiler.
    /// </summary>
    public interface ILogger
    {
        void Log(string message, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "");

        /// <summary>
        /// Logs the message followed by the parameter as JSON.
        /// </summary>
        void Log(string message, object parameter, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "");

        Task SaveLogsAsync();

        Task<byte[]> GetZippedLogFileContentAsync();

        /// <summary>
        /// Writes the log to a password-protected zip file and returns its path.
        /// </summary>
        Task<string> GetProtectedZippedLogFilePathAsync();
    }
}
