/*
 * Base for a live device connection that runs commands through short-lived processors.
 * ExecuteCommandAsync unwraps the command to its internal form and refuses connection-bound
 * commands while the connection is inactive. It then builds a processor on a transporter from the
 * device's communication config and tracks it in _processors until it finishes or its token is
 * cancelled. Dispose clears the underlying connection and disposes every processor still tracked.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
	internal abstract class DeviceConnectionBase<TConnection> : IDeviceConnection<TConnection>
	{
		private readonly IList<ICommandProcessor> _processors;

		public abstract bool IsActive { get; }


        public DeviceConnectionBase(Model.Device device, TConnection connection)
        {
            Device = device;
            Connection = connection;
            _processors = new List<ICommandProcessor>();
        }

        public async Task<TOutput> ExecuteCommandAsync<TDeviceType, TListener, TInput, TOutput>(
			IDeviceCommand<TDeviceType, TListener, TInput, TOutput> command,
            TInput parameter = default(TInput),
            TListener listener = default(TListener),
            CancellationToken cancellationToken = new CancellationToken())
			where TDeviceType : DeviceType
			where TListener : IDeviceCommandListener
		{
			var internalCommand = GetInternalCommand(command);

			// A refused command reports through the listener, if any, and returns default(TOutput)
			// without throwing. Commands that do not need a connection run even when inactive.
			if (!IsActive && internalCommand.IsConnectionRequired)
			{
				listener?.OnFail(new DeviceConnectionException(Device.Id, Device.Name, string.Empty));
				return default(TOutput);
			}

            // Every call makes a new transporter and processor bound to this connection.
            var processor = ResolveCommandProcessor(internalCommand);
            _processors.Add(processor);

            // Cancellation disposes the processor early. The Contains check in
            // DisposeProcessorAsync stops this and the disposal after completion from both
            // running.
            cancellationToken.Register(async () =>
            {
                await DisposeProcessorAsync(processor);
            });

            processor.RegisterListener(listener);
			var output = await processor.ExecuteCommandAsync(parameter, false);

			await DisposeProcessorAsync(processor);

            return output;
		}

		public async void Dispose()
		{
            Connection = default(TConnection);
			// Copies the list because each disposal removes its entry.
			foreach (var processor in _processors.ToList())
			{
				await DisposeProcessorAsync(processor);
			}
		}

		private async Task DisposeProcessorAsync(ICommandProcessor processor)
		{
			if (_processors.Contains(processor))
			{
				_processors.Remove(processor);
				await processor.DisposeAsync();
			}
		}

		private ICommandProcessor<TInput, TOutput, TListener> ResolveCommandProcessor
			<TSensorType, TInput, TOutput, TListener>(
			IInternalDeviceCommand<TSensorType, TListener, TInput, TOutput> internalCommand)
			where TSensorType : DeviceType
			where TListener : IDeviceCommandListener
		{
			var communicationTypeConfig = Device.DeviceType.GetCommunicationType().GetConfig();
			var transporter = communicationTypeConfig.ResolveTransporter(this);
			return internalCommand.ResolveCommandProcessor(transporter);
		}

		private IInternalDeviceCommand<TDeviceType, TListener, TInput, TOutput> GetInternalCommand
			<TDeviceType, TListener, TInput, TOutput>(IDeviceCommand<TDeviceType, TListener, TInput, TOutput> command)
			where TDeviceType : DeviceType
			where TListener : IDeviceCommandListener
		{
			// Any command that does not also implement IInternalDeviceCommand fails here, before
			// the connection state is checked.
			var result = command as IInternalDeviceCommand<TDeviceType, TListener, TInput, TOutput>;

			if (result == null)
			{
				throw new System.NotSupportedException("Command is not valid. It must derive from IInternalDeviceCommand");
			}

			return result;
		}

		public Model.Device Device { get; private set; }
		public TConnection Connection { get; private set; }
	}
}
