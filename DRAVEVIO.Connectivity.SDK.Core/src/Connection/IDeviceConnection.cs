using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
	/// <summary>
	/// Device connection - is an entity, that aggregates logic enables interaction with a device via its connection.
	/// </summary>
	public interface IDeviceConnection : IDisposable
	{
		/// <summary>
		/// Device this connection is associated with.
		/// </summary>
		Device Device { get; }
		/// <summary>
		/// Indicates, if connection is active and ready for processing device commands, received from application.
		/// </summary>
		bool IsActive { get; }

		/// <summary>
		/// Executes a command, that operates with a device by the certain communication channel, and receives common response and errors (if any).  
		/// </summary>
		/// <typeparam name="TDeviceType">Type of device, to whom command is aimed</typeparam>
        /// <typeparam name="TListener">Command listener type</typeparam>
		/// <typeparam name="TInput">Type of command input parameter</typeparam>
		/// <typeparam name="TOutput">Type of command result</typeparam>
		/// <param name="command">Command being executed</param>
		/// <param name="parameter">Input parameter required by this command</param>
        /// <param name="listener">The instance, which receives the result and error of command execution</param>
		/// <param name="cancellation">The cancellation token, to control the command process</param>
		/// <returns>Returns output of command execution</returns>
		Task<TOutput> ExecuteCommandAsync<TDeviceType, TListener, TInput, TOutput>(
            IDeviceCommand<TDeviceType, TListener, TInput, TOutput> command, 
            TInput parameter = default(TInput), 
            TListener listener = default(TListener), 
            CancellationToken cancellation = default(CancellationToken))
            where TDeviceType : DeviceType
            where TListener : IDeviceCommandListener;
	}

	/// <summary>
	/// Generic device connection, which encapsulates logic interacting with device, using particular connection object.
	/// </summary>
	/// <typeparam name="TConnection">Connection type</typeparam>
	public interface IDeviceConnection<TConnection>
		: IDeviceConnection
	{
		/// <summary>
		/// Connection object, that is necessary for device communication.
		/// </summary>
		TConnection Connection { get; }
	}
}
