using System.Runtime.CompilerServices;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    /// <summary>
    /// The app's log; the caller's file and member are filled in by the compiler.
    /// </summary>
    public interface ILogger
    {
        void Log(string message, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "");
    }
}
