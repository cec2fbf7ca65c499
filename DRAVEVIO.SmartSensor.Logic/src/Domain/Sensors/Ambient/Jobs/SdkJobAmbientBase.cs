/*
 * Generic base for ambient-sensor jobs that combines the SDK job base with the ambient listener
 * interfaces and gives derived jobs a typed read-measurements call. Because the job passes itself
 * as the listener, SDK listener callbacks arrive on the job object.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners.Common;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Commands;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Ambient.Jobs
{
	public abstract class SdkJobAmbientBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>,
																	  IAmbientListener,
																	  IReadMeasurementsListener,
																	  IAmbientSensorProcessorListener
																	  where TParameter : SdkJobParameterBase
																	  where TCallback : ISdkJobCallback
	{
		public SdkJobAmbientBase(ILocalization localization, IPopupManager popup = null) : base(localization, popup)
		{
		}

		protected async Task<AmbientMeasurementsResponse> ReadMeasurementsAsync(AmbientMeasurementsRequest request)
		{
			// Binds the ambient device type, the listener type and the request and response models
			// to the ReadMeasurements command. Callers only supply the request and await the typed
			// response from ExecuteCommandAsync.
			return await this.ExecuteCommandAsync<AmbientSensorDeviceType, IReadMeasurementsListener, AmbientMeasurementsRequest, AmbientMeasurementsResponse>(AmbientSensorCommands.ReadMeasurements, null, this, request);
		}

		public void OnError(CommandErrorBase error)
		{
		}
	}
}
