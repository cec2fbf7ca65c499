using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
	/// <summary>
	/// Valid for SS1 and SS3
	/// Valid configurations: 
	/// - ID1: 400 V, SS1 and SS3
	/// - ID1: 690 V, SS1 and SS3
	/// - ID1: DRAVEVIO800, SS1 and SS3
	/// Invalid configurations also can be tested using command, but the result can be Command Error.
	/// </summary>
	internal class ReadNameplateProcessor : LvdauProcessor<object, SmartSensorNameplate, IReadNameplateListener>
	{
		/// <summary>
		/// Set only by HandleCommandError when the sensor answers with error code 0x138; it decides
		/// which listener event ExecuteAsync dispatches.
		/// </summary>
		private bool _noNameplateSet;

		private SmartSensorNameplate _nameplate;
		private ByteArrayCollector _collector;

		/// <summary>Create a Read Nameplate Command processor.</summary>
		/// <param name="transporter">The BluetoothTransporter object.</param>
		public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter) { }

		/// <summary>Execute the processor then returns an awaitable SmartSensorProcessResult.</summary>
		/// <returns>An SmartSensorProcessResult by a Task object.</returns>
		protected override async Task<SmartSensorNameplate> ExecuteAsync(object data)
		{
			/// 1. Start processing the instruction 
			byte[] request = SmartSensorRequestFactory.BuildStartProcessed(
				FrameProcessedId.NameplateRead,
				0); //reserved parameter.
			// The single notify reply drives OnReadyAsync, which runs the whole block exchange, so
			// _nameplate is final once this await returns.
			await Transporter.WriteAndListenSingleNotifyAsync(
				request,
				OnReadyAsync,
				this,
				5);

			/// Dispatch events
			if (_nameplate != null)
			{
				// Both branches need a non-null _nameplate; when no reply completes the collector
				// and no 0x138 error arrives, no event is sent and null is returned.
				if (!_noNameplateSet)
				{
					/// FINAL DATA: 
					Listeners.DispatchEvents(p => p.OnNameplateRead(_nameplate));
				}
				else
				{
					/// Data could not be parsed because no valid nameplate is set.
					Listeners.DispatchEvents(p => p.OnNoNameplateSet(_nameplate));
				}
			}

			return _nameplate;
		}

		/// <summary>
		/// Returning false ends the single notify wait after the block exchange below has finished.
		/// </summary>
		private async Task<bool> OnReadyAsync(byte[] data)
		{
			/// 2. Set PC State Response to Ready
			/// **Step 4 response from Sensor** 
			_collector = new ByteArrayCollector(179);

			/// 3. **Step 5/6 request from PC** 
			byte[] request = SmartSensorRequestFactory.BuildRequestFrame(
				2,
				FrameProcessedId.NameplateRead);
			// Blocks keep arriving while OnResponseAsync returns true.
			await Transporter.WriteAndListenNotifyUntilCompletedAsync(
				request,
				OnResponseAsync,
				this,
				3);

			return false;
		}

		/// <summary>
		/// Each notify carries a 3 byte header before its payload, so only bytes from index 3
		/// onward are collected.
		/// </summary>
		private Task<bool> OnResponseAsync(byte[] data)
		{
			/// **Step 6 response from Sensor** 
			/// In this step, the sensor shall send the detailed nameplate information. It is the payload. 
			_collector.Collect(data.Skip(3).ToArray());

			// The collector was sized to 179 bytes in OnReadyAsync, so decoding starts only once
			// that many payload bytes have arrived.
			if (_collector.IsComplete())
			{
				/// 5. Parse data according to BLE interface manual chapter 2.4.1 */
				var result = _collector.GetData();
				_nameplate = SmartSensorDecoder.BuildNameplate(result);
		
				// False stops the notify loop; true asks for the next block.
				return Task.FromResult(false);
			}

			return Task.FromResult(true);
		}

		protected override bool HandleCommandError(CommandError commandError, byte[] data)
		{
			/// If the sensor supports the command but no valid nameplate is set on the sensor, 
			/// an error code (0x138) is returned. This is NOT considered as an error and not an exception shall be thrown. 
			/// In this state the sensor shall be able to receive sensor inits to change the configuration or software trends. 
			/// If the sensor deliver this error code no valid nameplate is set and no sensor with sensor software 1 (SS1) and no sensor with 
			/// sensor software 3 (SS3) can be used except a sensor init is done beforehand. 
			/// In every case a valid nameplate is set by the sensor init process.
			
			if (commandError.Code == ErrorLvdau.NameplateNotSet)
			{
				// The placeholder nameplate keeps _nameplate non-null so ExecuteAsync still
				// reports OnNoNameplateSet.
				_noNameplateSet = true;

				_nameplate = new SmartSensorNameplate
				{
					NoNameplateSet = true,
				};

				// True marks 0x138 as handled; any other code returns false and stays a command
				// error.
				return true;
			}

			return false;
		}
	}
}
