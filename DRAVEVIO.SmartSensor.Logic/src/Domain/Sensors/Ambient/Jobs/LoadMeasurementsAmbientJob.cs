/*
 * Reads one set of ambient measurements from a connected sensor and passes the mapped result to
 * the job's callback. ExecuteJobAsync opens the device session with BeginAsync and sends the read
 * request through the base class. It maps the response against the parameter's asset, reports it
 * with OnJobResult and only then ends the session as successful. OnEnd and OnStatusChanged forward
 * the base job's lifecycle events to the same callback.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Ambient.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using Autofac.Util;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.Parameter;
using ILoadMeasurementsSdkJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Ambient.Jobs
{
	public class LoadMeasurementsAmbientJob : SdkJobAmbientBase<Parameter, ICallback>, ILoadMeasurementsSdkJob
	{
		private readonly MeasurementMapperAmbient _measurementMapper;
		/// <summary>
		/// There is one Result object per job instance, and each run overwrites its MeasurementData
		/// before handing it out.
		/// </summary>
		private readonly Result _result;

		public LoadMeasurementsAmbientJob(ILocalization localization, IDeviceParameters deviceParameters, IPopupManager popup = null) : base(localization, popup)
		{
            _measurementMapper = new MeasurementMapperAmbient(deviceParameters);
			_result = new Result();
		}

		protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
		{
			if (await BeginAsync(Parameter.SensorInfo.DeviceID))
			{
				var request = new AmbientMeasurementsRequest();

				var response = await ReadMeasurementsAsync(request);
				// When BeginAsync fails or the read returns null, the method returns without
				// sending a result.
				if (response != null)
				{
					_result.MeasurementData = _measurementMapper.Map(parameter.Asset, response);

					// The data is reported before EndAsync runs, so it reaches the callback ahead
					// of any end notification.
					Callback?.OnJobResult(_result);
					await EndAsync(true, dispatchEndEvent: DispatchEndEvent.Default);
				}
			}
		}

		protected override void OnEnd(Device device, bool isSuccessful, string message)
		{
			Callback?.OnJobEnd(isSuccessful, message);
		}

		protected override void OnStatusChanged(Device device, string status)
		{
			Callback?.OnJobStatusChanged(status);
		}
	}
}
