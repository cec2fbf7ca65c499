using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
	/// <summary>
	/// Valid for SS1 only.
	/// 1. For EDAU - EsKommunikationsAusgabe. This is sensor unit, it records data during operation, e.g. motor running.
	/// Valid configuration: 
	/// - ID1: 400 or 690 V, 
	/// - ID1: 138 
	/// 
	/// 2. For LDAU - LokalDatenAufnehmer. This is gateway unit connects with PC or smart phone.
	/// Valid configurations:
	/// ID1: 400 or 690 V, SS1
	/// Invalid configurations:
	/// ID1: 138, SS1 
	/// Invalid configurations also can be tested using command, but the result can be Command Error.
	/// </summary>
	internal class ReadRawTrendProcessor : LvdauProcessor<bool, byte[], IReadRawTrendListener>
	{
		/// <summary>
		/// Expected payload length for the collector: 18444 bytes for a smart sensor, 12296 bytes
		/// otherwise.
		/// </summary>
		private int _rawTrendSize;
		private byte[] _result;
		private ByteArrayCollector _rawDataCollector;

		/// <summary>Create a Read Raw Trend Processor</summary>
		/// <param name="transporter">The BluetoothTransporter object.</param>
		public ReadRawTrendProcessor(BluetoothTransporter transporter) : base(transporter) { }

		/// <summary>Execute the processor then returns an awaitable SmartSensorProcessResult.</summary>
		/// <returns>An SmartSensorProcessResult by a Task object.</returns>
		protected override async Task<byte[]> ExecuteAsync(bool isSmartSensor)
		{			
			_rawTrendSize = isSmartSensor ? 18444 : 12296;
			_result = null;
			byte[] request = SmartSensorRequestFactory.BuildStartRaw(
				6,
				1); // Indicates the Start raw trend or Stop raw trend request.
			// OnReadyAsync runs the whole block exchange, so the stop frame below is sent only
			// after collection ends or is refused.
			await Transporter.WriteAndListenSingleNotifyAsync(
				request,
				OnReadyAsync,
				this,
				5);
			await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

			// Sent even when no data arrived; _result is then null.
			Listeners.DispatchEvents(p => p.OnRawTrendEnd(_result));

			return _result;
		}

		private async Task<bool> OnReadyAsync(byte[] data)
		{
			// Bytes 1 and 2 of the ready reply give the data size; zero means no trend is
			// available and is reported as error code 138.
			if (SmartSensorDecoder.DecodeDataSize(data[1], data[2]) == 0)
			{
				ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = ErrorLvdau.EmptyData });
			}
			else
			{
				/// Progress 0.000% raw trend started.
				Listeners.DispatchEvents(p => p.OnRawTrendStart());

				/// Set raw data collector
				_rawDataCollector = new ByteArrayCollector(_rawTrendSize);

				/// Request read raw trend
				byte[] request = SmartSensorRequestFactory.BuildRequestFrame(
					1,
					6);
				// Keeps listening while OnResponseAsync returns true, once per block.
				await Transporter.WriteAndListenNotifyUntilCompletedAsync(
					request,
					OnResponseAsync,
					this,
					3);
			}

			return false;
		}

		/// <summary>
		/// Skips the 3 byte header and reports progress as payload bytes received against
		/// _rawTrendSize, e.g. 6148 of 12296 is half.
		/// </summary>
		private Task<bool> OnResponseAsync(byte[] data)
		{
			/// **Step 6 response from Sensor** 
			_rawDataCollector.Collect(data.Skip(3).ToArray());

			/// Proccess the sensor response
			/// Reovered data is based on the full blocks received Total Bytes (18444)/(12296)
			Listeners.DispatchEvents(p => p.OnRawTrendProgress(_rawDataCollector.GetRxCount(), _rawTrendSize));

			/// Data collection completed, give the request to stop.
			if (_rawDataCollector.IsComplete())
			{
				// Set only when the collector holds the full expected size; a partial transfer
				// leaves _result null.
				_result = _rawDataCollector.GetData();
				return Task.FromResult(false);
			}

			/// continue to receive the left data.
			return Task.FromResult(true);
		}
	}
}
