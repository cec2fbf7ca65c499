/*
 * Reads a full set of measurements from a smart sensor over a Bluetooth transporter by chaining
 * sub-processors and merging their outputs into one shared response object. ExecuteAsync stores
 * the request, hands ProcessorInvoker a list of configured tasks, then reports the filled response
 * to listeners. The tasks' condition and parameter lambdas read fields set by earlier tasks'
 * success handlers, such as firmware version, nameplate, trends and the trend error, so the
 * argument order matters. Progress from the trend sub-processors comes back through the
 * IReadTrendListener implementation and is forwarded as flow events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
	internal class ReadMeasurementsProcessor : SmartSensorProcessor<SmartSensorMeasurementsRequest, SmartSensorMeasurementsResponse, IReadMeasurementsListener>, IReadTrendListener
	{
		/// <summary>
		/// Single response instance that the success handlers fill in and that ExecuteAsync
		/// returns; it is created once in the constructor.
		/// </summary>
		private readonly SmartSensorMeasurementsResponse _result;

		private SmartSensorMeasurementsRequest _request;

		/// <summary>
		/// Set by ReadTrend's error handler; ReadTrendWithoutTimestamp runs only when this holds
		/// code 311.
		/// </summary>
		private CommandError _readTrendError;

		protected override byte CommandType { get; }

		public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
		{
			_result = new SmartSensorMeasurementsResponse();
		}

		protected override async Task<SmartSensorMeasurementsResponse> ExecuteAsync(SmartSensorMeasurementsRequest request)
		{
			_request = request;
			// Lambdas are evaluated when each task runs, not here, so a later task sees values
			// that earlier tasks wrote into _request-derived state and _result.
			await ProcessorInvoker.InvokeAsync(ReadFirmware(), ReadBattery(), ReadNameplate(), RestoreNameplate(), WriteTime(), SelfTest(), WriteSpeedMagRms(), ReadCumulative(), ReadTrend(), ReadTrendWithoutTimestamp(), ReadTrendOnDemand());

			// Dispatched only after every task has finished, so listeners receive the merged
			// response.
			DispatchResult();

			return _result;
		}

		private ProcessorTask ReadFirmware()
		{
			return ProcessorTask.New(new ReadFirmwareProcessor(Transporter)).OnSuccess(result => _result.FirmwareVersion = result);
		}
		private ProcessorTask ReadBattery()
		{
			return ProcessorTask.New(new ReadBatteryProcessor(Transporter)).IgnoreAllErrors().OnBegin(() => DispatchState(SmartSensorReadMeasurementEvents.ReadingBatteryEvent)).OnSuccess(result =>
			{
				_result.BatteryVoltage = result;
				Listeners.DispatchEvents(p => p.OnBatteryRead(result));
			});
		}
		private ProcessorTask ReadNameplate()
		{
			return ProcessorTask.New(new ReadNameplateProcessor(Transporter)).OnBegin(() => DispatchState(SmartSensorReadMeasurementEvents.ReadingNameplateEvent)).OnSuccess(result =>
			{
				_result.Nameplate = result;
			});
		}

		private ProcessorTask RestoreNameplate()
		{
			// Runs only when the sensor reported no nameplate and the request supplies one; on
			// success the request's nameplate replaces the read one, so the later trend requests
			// carry it.
			return ProcessorTask.New(new WriteNameplateProcessor(Transporter)).ExecuteIf(() => _result.Nameplate.NoNameplateSet && _request.NameplateToBeRestored != null).SetParameter(() => _request.NameplateToBeRestored).OnSuccess(result => _result.Nameplate = _request.NameplateToBeRestored);
		}

		private ProcessorTask WriteTime()
		{
			return ProcessorTask.New(new WriteTimeProcessor(Transporter)).SetParameter(() => _request.CurrentUnixTimeMillis);
		}

		private ProcessorTask SelfTest()
		{
			// The parameter is built lazily so it carries the firmware version read by
			// ReadFirmware; errors are ignored and do not stop the chain.
			return ProcessorTask.New(new SelfTestProcessor(Transporter)).ExecuteIf(() => _request.IsSelfTestRequired).IgnoreAllErrors().SetParameter(() => new SmartSensorSelfTestRequest {NewTest = _request.IsNewSelfTest, FirmwareVersion = _result.FirmwareVersion}).OnBegin(() => DispatchState(SmartSensorReadMeasurementEvents.SelfTestEvent)).OnSuccess(result =>
			{
				Listeners.DispatchEvents(p => p.OnSelfTestComplete(result));
			});
		}

		private ProcessorTask WriteSpeedMagRms()
		{
			return ProcessorTask.New(new WriteSpeedMagRMSProcessor(Transporter)).ExecuteIf(() => _request.SpeedMagRMSToBeWritten != null).IgnoreAllErrors().SetParameter(() => _request.SpeedMagRMSToBeWritten).OnBegin(() => DispatchState(SmartSensorReadMeasurementEvents.WriteSpeedMagRMS)).OnSuccess(result =>
			{
				Listeners.DispatchEvents(p => p.OnSpeedMagRMSWriteComplete(result));
			});
		}

		private ProcessorTask ReadCumulative()
		{
			return ProcessorTask.New(new ReadCumulativeProcessor(Transporter)).OnSuccess(result =>
			{
				_result.Cumulative = result;
			});
		}

		private ProcessorTask ReadTrend()
		{
			var processor = new ReadTrendProcessor(Transporter);
			processor.RegisterListener(this);

			// Errors with code 308 or 311 are ignored rather than failing the chain; the error
			// handler keeps the error so the fallback task can test its code.
			return ProcessorTask.New(processor).SetParameter(() => new SmartSensorTrendRequest {Timestamp = _request.LastMeasurementUnixTimeSeconds, Nameplate = _result.Nameplate, FirmwareVersion = _result.FirmwareVersion}).IgnoreError(error => error.Code == 308 || error.Code == 311).OnSuccess(result =>
			{
				_result.Trends = result;
			}).OnError(error => _readTrendError = error);
		}

		private ProcessorTask ReadTrendWithoutTimestamp()
		{
			var processor = new ReadTrendProcessor(Transporter);
			processor.RegisterListener(this);

			// Reads from timestamp 0 and keeps only trends newer than the last measurement, e.g.
			// last 1000 and trends at 900 and 1100 leave only 1100; if none are newer, Trends
			// keeps its earlier value.
			return ProcessorTask.New(processor).ExecuteIf(() => _readTrendError?.Code == 311).SetParameter(() => new SmartSensorTrendRequest {Timestamp = 0, Nameplate = _result.Nameplate, FirmwareVersion = _result.FirmwareVersion}).IgnoreError(error => error.Code == 308).OnSuccess(result =>
			{
				var trends = result.Where(p => p.TimestampSeconds > _request.LastMeasurementUnixTimeSeconds);

				if (trends.Any())
				{
					_result.Trends = trends;
				}
			});
		}

		private ProcessorTask ReadTrendOnDemand()
		{
			// Runs only when requested and fewer than 720 trends were collected; the single
			// on-demand trend is appended, and listeners get true on success and false on error or
			// failure.
			return ProcessorTask.New(new ReadTrendOnDemandProcessor(Transporter)).ExecuteIf(() => _request.MeasurementOnDemand && (_result.Trends == null || _result.Trends.Count() < 720)).SetParameter(() => new SmartSensorTrendOnDemandRequest {Nameplate = _result.Nameplate, FirmwareVersion = _result.FirmwareVersion}).OnBegin(() => DispatchState(SmartSensorReadMeasurementEvents.ReadingTrendOnDemandEvent)).OnSuccess(result =>
			{
				if (_result.Trends == null)
				{
					_result.Trends = new List<SmartSensorTrend>();
				}

				_result.Trends = _result.Trends.Concat(new[] {result});

				Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(true));
			}).OnError(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false))).OnFail(e => Listeners.DispatchEvents(p => p.OnReadTrendOnDemandComplete(false)));
		}

		/// <summary>
		/// Only start and progress are forwarded; end, error and fail are left empty since the task
		/// handlers set the result and trend error.
		/// </summary>
		void IReadTrendListener.OnTrendStart(int expectedCount)
		{
			Listeners.DispatchEvents(p => p.OnEvent(SmartSensorReadMeasurementEvents.ReadingTrendStartEvent, expectedCount));
		}

		void IReadTrendListener.OnTrendProgress(SmartSensorTrend trend, int current, int total)
		{
			Listeners.DispatchEvents(p => p.OnEvent(SmartSensorReadMeasurementEvents.ReadingTrendProgressEvent, new SmartSensorTrendProgress
			{
				Trend = trend,
				Current = current,
				Total = total
			}));
		}

		void IReadTrendListener.OnTrendEnd(IEnumerable<SmartSensorTrend> trends) { }

		void IDeviceCommandListener<CommandError>.OnError(CommandError error) { }

		void IDeviceCommandListener.OnFail(Exception exception) { }

		private void DispatchState(Core.Connection.Command.FlowEventType eventType)
		{
			Listeners.DispatchEvents(p => p.OnEvent(eventType, null));
		}

		/// <summary>
		/// OnResult is sent when at least one trend exists; a null or empty Trends sends
		/// OnResultUpToDate instead.
		/// </summary>
		private void DispatchResult()
		{
			if (_result.Trends?.Any() == true)
			{
				Listeners.DispatchEvents(p => p.OnResult(_result));
			}
			else
			{
				Listeners.DispatchEvents(p => p.OnResultUpToDate(_result));
			}
		}
	}
}
