using System;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
	/// <summary>
	/// Notifies listener that error was occurred during command execution.
	/// </summary>
	public interface IDeviceCommandListener : IListener
	{
		/// <summary>
		/// Notifies command listener that command execution was failed.
		/// </summary>
		/// <param name="exception">Exception, that was caught while executing a command</param>
		void OnFail(Exception exception);
	}

	/// <summary>
	/// Notifies listener that error was occurred during command execution
	/// </summary>
    /// <typeparam name="T">Errors type of concrete command</typeparam>
	public interface IDeviceCommandListener<T> : IDeviceCommandListener
        where T : CommandErrorBase
    {
		/// <summary>
		/// Notifies command listener that there is an error occurred during the command execution. 
		/// This method receives as a parameter the command error object, which describes exact error.
		/// </summary>
		/// <param name="error">Error describe exact problem, that happens on. Command execution</param>
        void OnError(T error);
	}
}
