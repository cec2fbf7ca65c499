using System.Runtime.CompilerServices;

namespace DRAVEVIO.Connectivity.SDK.Core.Contracts
{
	/// <summary>
	/// Logger interface implemented by application environment
	/// </summary>
	public interface ILogger
	{
		/// <summary>
		/// Showing log message
		/// </summary>
		/// <param name="message">message to log</param>
		/// <param name="logLevel">log level</param>
		/// <param name="callerClass">caller class. Do not set this parameter</param>
		/// <param name="callerMethod">caller method. Do not set this parameter</param>
		void Log(string message, LogLevel logLevel = LogLevel.Debug,
			[CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "");

		/// <summary>
		/// Log message with byte data
		/// </summary>
		/// <param name="message">message to log</param>
		/// <param name="data">data to log</param>
		/// <param name="logLevel">log level</param>
		/// <param name="callerClass">caller class. Do not set this parameter</param>
		/// <param name="callerMethod">caller method. Do not set this parameter</param>
		void Log(string message, byte[] data, LogLevel logLevel = LogLevel.Debug,
			[CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "");

		/// <summary>
		/// Log message with object data
		/// </summary>
		/// <param name="message">message to log</param>
		/// <param name="parameter">object data to log</param>
		/// <param name="logLevel">log level</param>
		/// <param name="callerClass">caller class. Do not set this parameter</param>
		/// <param name="callerMethod">caller method. Do not set this parameter</param>
		void Log(string message, object parameter, LogLevel logLevel = LogLevel.Debug,
			[CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "");
	}

	/// <summary>
	/// Filter for logs
	/// </summary>
	public enum LogLevel
	{
		/// <summary>
		/// Info log level
		/// </summary>
		Info,
		/// <summary>
		/// Debug log level
		/// </summary>
		Debug,
		/// <summary>
		/// Error log level
		/// </summary>
		Error,
		/// <summary>
		/// Fatal log level
		/// </summary>
		Fatal
	}
}
