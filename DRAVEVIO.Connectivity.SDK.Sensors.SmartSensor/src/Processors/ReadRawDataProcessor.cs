/*
 * Turns the raw trend read into one awaitable result. It registers itself as a listener on an
 * inner ReadRawTrendProcessor, runs it, then waits on a completion source that its listener
 * callbacks complete. Start and progress callbacks are forwarded to this processor's own
 * listeners; the end callback stores and forwards the bytes; error and fail callbacks raise error
 * events and complete the wait.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
	/// <summary>
	/// Wraps the ReadRawTrendProcessor for EDAU and for LVDAU.
	/// </summary>
	internal class ReadRawDataProcessor : SmartSensorProcessor<bool, byte[], IReadRawDataListener>,
		IReadRawTrendListener
	{
		private readonly ReadRawTrendProcessor _readRawTrendProcessor;
		/// <summary>
		/// Created once per instance, so once completed, later awaits on it return at once.
		/// </summary>
		private readonly TaskCompletionSource<bool> _isCompleted;
		private bool _isSmartSensor;

		private byte[] _result;

		protected override byte CommandType { get; }

		public ReadRawDataProcessor(BluetoothTransporter transporter) : base(transporter) 
		{
			_readRawTrendProcessor = new ReadRawTrendProcessor(transporter);
			_isCompleted = new TaskCompletionSource<bool>();
		}

		protected override async Task<byte[]> ExecuteAsync(bool isSmartSensor)
		{
			_isSmartSensor = isSmartSensor;

			// Registered before execution so the start, progress and end callbacks reach this
			// object.
			_readRawTrendProcessor.RegisterListener(this);

			await _readRawTrendProcessor.ExecuteCommandAsync(_isSmartSensor, false);

			// Waits until one of the callbacks below completes the source.
			await _isCompleted.Task;

			return _result;
		}

		public void OnRawTrendStart()
		{
			Listeners.DispatchEvents(p => p.OnEvent(SmartSensorReadRawDataEvents.ReadingRawDataEvent, null));
		}

		public void OnRawTrendProgress(int current, int total)
		{
			Listeners.DispatchEvents(p => p.OnReadRawDataProgress(current, total));
		}

		public void OnRawTrendEnd(byte[] result)
		{
			_result = result;
			
			Listeners.DispatchEvents(p => p.OnResult(_result));

			// TrySetResult ignores a second completion instead of throwing.
			_isCompleted.TrySetResult(true);
		}

		public void OnError(CommandError error)
		{
			ThrowErrorEvents(error);

			_isCompleted.TrySetResult(false);
		}

		public void OnFail(Exception exception)
		{
			ThrowFailEvents(exception);

			_isCompleted.TrySetResult(false);
		}
	}
}
