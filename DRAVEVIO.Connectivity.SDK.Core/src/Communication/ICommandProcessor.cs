using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Connection;

namespace DRAVEVIO.Connectivity.SDK.Core.Communication
{
    /// <summary>
    /// Common functionality for all command processors
    /// </summary>
    internal interface ICommandProcessor
    {
        /// <summary>
        /// Disposes command processor
        /// </summary>
        Task DisposeAsync();
    }

    /// <summary>
    /// Provides base functionality for executing commands and receiving result 
    /// </summary>
    internal interface ICommandProcessor<TInput, TOutput, TListener>
        : ICommandProcessor
        where TListener : IDeviceCommandListener
    {
        /// <summary>
        /// Executes command against a device.
        /// </summary>
        /// <param name="data">Command input parameter.</param>
        /// <param name="throwExceptions">Indicates if this method must not catch exceptions and return them to listener.</param>
        Task<TOutput> ExecuteCommandAsync(TInput data, bool throwExceptions = false);

        /// <summary>
        /// Registers command listener (i.e. callback object receiving command response and errors)
        /// </summary>
        /// <param name="listener">Registering listener</param>
        void RegisterListener(TListener listener);

        /// <summary>
        /// Removes command listener
        /// </summary>
        /// <param name="listener">Listener to be removed</param>
        void UnregisterListener(TListener listener);
    }

    /// <summary>
    /// A command processor whose listener receives errors of the command's own error type.
    /// </summary>
    internal interface ICommandProcessor<TInput, TOutput, TListener, TError>
        : ICommandProcessor<TInput, TOutput, TListener>
        where TListener : IDeviceCommandListener<TError>
        where TError : CommandErrorBase
    {
    }

    /// <summary>
    /// Provides access to a transports, which is common for command execution.
    /// Not all transport layers are supported by some device, but this interface defines, what transport is used for exact command.
    /// </summary>
    /// <typeparam name="TTransporter">Transport layer used by this command.</typeparam>
    internal interface ICommandProcessor<TInput, TOutput, TListener, TTransporter, TError>
        : ICommandProcessor<TInput, TOutput, TListener, TError>
        where TListener : IDeviceCommandListener<TError>
        where TTransporter : ITransporter
	    where TError : CommandErrorBase
    {
        /// <summary>
        /// Transporter used by this command.
        /// </summary>
        TTransporter Transporter { get; }
    }
}
