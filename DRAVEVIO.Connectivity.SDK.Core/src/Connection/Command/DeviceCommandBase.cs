/*
 * Command descriptor holding a processor type and whether an active connection is required. Each
 * execution creates a fresh processor by reflection.
 */
using DRAVEVIO.Connectivity.SDK.Core.Communication;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection.Command
{
	public class DeviceCommandBase<TDeviceType, TListener, TInput, TOutput> 
		: IInternalDeviceCommand<TDeviceType, TListener, TInput, TOutput>
		where TDeviceType : Model.DeviceType
		where TListener : IDeviceCommandListener
	{
		private readonly System.Type _processorType;

		internal DeviceCommandBase(System.Type processorType, bool isConnectionRequired)
		{
			_processorType = processorType;
			IsConnectionRequired = isConnectionRequired;
		}

		ICommandProcessor<TInput, TOutput, TListener> IInternalDeviceCommand
			<TDeviceType, TListener, TInput, TOutput>.ResolveCommandProcessor(ITransporter transporter)
		{
			// Activator needs a public constructor taking the transporter. If the created object
			// is not this processor interface, the as cast yields null.
			return System.Activator.CreateInstance(_processorType, transporter) as ICommandProcessor<TInput, TOutput, TListener>;
		}

		public bool IsConnectionRequired { get; }
	}
}
