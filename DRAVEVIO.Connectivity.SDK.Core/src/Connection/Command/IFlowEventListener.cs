namespace DRAVEVIO.Connectivity.SDK.Core.Connection.Command
{
	/// <summary>
	/// Notifies listener about command execution process.
	/// </summary>
    public interface IFlowEventListener
	{
		/// <summary>
		/// Notifies listener about event occured while command execution
		/// </summary>
		/// <param name="eventType">Event that occured while command execution</param>
		/// <param name="payload">Payload that contains  parameters, if any</param>
		void OnEvent(FlowEventType eventType, object payload = null);
	}

	/// <summary>
	/// Notifies listener about command execution process and its result receiving.
	/// </summary>
	/// <typeparam name="Result">Command result type</typeparam>
    public interface IFlowEventListener<Result> : IFlowEventListener
	{
		/// <summary>
		/// Notifies listener about successful command execution and its <paramref name="result"/>
		/// </summary>
		/// <param name="result">Operation result</param>
		void OnResult(Result result);
	}
}
