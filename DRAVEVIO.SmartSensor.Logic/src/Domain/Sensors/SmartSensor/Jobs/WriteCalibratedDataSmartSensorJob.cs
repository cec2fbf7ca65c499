/*
 * Sends a measured current to a smart sensor so that it writes new calibrated data, and returns
 * the data the sensor reports back in mapped form. ExecuteJobAsync stores the parameter, begins a
 * session, authenticates and calls WriteCalibratedDataAsync with the measured current. A non-null
 * reply is mapped into the result field before EndAsync(true) is called. OnEnd delivers the
 * success flag, message and that result to the callback, and OnStatusChanged relays status text.
 */
using System;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using Newtonsoft.Json;
using System.Threading.Tasks;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCalibratedData;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
	public class WriteCalibratedDataSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
	{
		#region Field ---------------------------------------------------------------------

        /// <summary>
        /// Maps the SmartSensorCalibratedData returned by the write into the SensorCalibratedData
        /// reported to the callback.
        /// </summary>
        private readonly ISensorCalibratedDataMapper<SmartSensorCalibratedData> _calibratedDataMapper;
		private Parameter _parameter;
        /// <summary>
        /// Keeps its previous value when the write returns nothing, because it is not reset at the
        /// start of a run.
        /// </summary>
        private SensorCalibratedData _result;

		#endregion

		#region CTOR -------------------------------------------------------------------------

		/// <summary>
		/// The constructor
		/// </summary>
		/// <param name="apiInvoker">API invoker</param>
		/// <param name="localization">Localization Manager</param>
		/// <param name="popup">Popup Manager</param>
		/// <param name="calibratedDataMapper">Calibrated data mapper</param>
		public WriteCalibratedDataSmartSensorJob(IApiInvoker apiInvoker,
            ILocalization localization, IPopupManager popup,
            ISensorCalibratedDataMapper<SmartSensorCalibratedData> calibratedDataMapper)
			: base(localization, popup)
		{
            this._calibratedDataMapper = calibratedDataMapper;
		}

		#endregion

		/// <summary>
		/// Execute write calibration job
		/// </summary>
		/// <param name="parameter">Parameter to use</param>
		/// <param name="callback">Callback for result</param>
		protected async override Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
		{
			this._parameter = parameter;

			if (await BeginAsync(parameter.SensorInfo.DeviceID))
			{
				var authenticated = await AuthenticateAsync();
				if (authenticated)
				{
					// When MeasuredCurrent is null, 0.0 is sent to the sensor instead.
					var calibratedData = await this.WriteCalibratedDataAsync(parameter?.MeasuredCurrent ?? 0.0f);
					if (calibratedData != null)
					{
						this._result = this._calibratedDataMapper.Map(calibratedData);
				        // The job succeeds only after the sensor replies with data and that data
				        // has been mapped.
				        await EndAsync(true);
					}
				}
			}
		}

		protected override void OnStatusChanged(Device device, string status)
		{
			this.Callback?.OnStatusChanged(status);
		}

		protected override void OnEnd(Device device, bool isSuccessful, string message)
		{
			this.Callback?.OnEnd(isSuccessful, message, this._result);
		}
	}
}
