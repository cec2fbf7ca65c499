/*
 * Reads the calibrated data stored on a smart sensor and hands it to the caller in mapped form.
 * ExecuteJobAsync creates a fresh Result, begins a session for the device, authenticates and reads
 * the calibrated data. If any data comes back, it maps the data into the Result and then calls
 * EndAsync(true). OnEnd passes the success flag, message and that Result to the callback, while
 * OnStatusChanged relays status text during the run.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadCalibratedData;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
	public class ReadCalibratedDataSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
	{
		#region Fields -----------------------------------------------------------------------

        /// <summary>
        /// Converts the sensor's SmartSensorCalibratedData into the app-side calibrated data object
        /// stored in the Result.
        /// </summary>
        private readonly ISensorCalibratedDataMapper<SmartSensorCalibratedData> _calibratedDataMapper;
		/// <summary>
		/// Shared between ExecuteJobAsync, which fills it, and OnEnd, which reports it; if a step
		/// fails before mapping, CalibratedData stays unset.
		/// </summary>
		private Result _result;

		#endregion

		#region CTOR -------------------------------------------------------------------------

		/// <summary>
		/// The constructor
		/// </summary>
		/// <param name="apiInvoker">API invoker</param>
		/// <param name="localization">Localization Manager</param>
		/// <param name="popup">Popup Manager</param>
		/// <param name="calibratedDataMapper">Calibrated data mapper</param>
		public ReadCalibratedDataSmartSensorJob(IApiInvoker apiInvoker,
            ILocalization localization, IPopupManager popup,
            ISensorCalibratedDataMapper<SmartSensorCalibratedData> calibratedDataMapper)
			: base(localization, popup)
		{
            this._calibratedDataMapper = calibratedDataMapper;
		}

		#endregion

		/// <summary>
		/// Execute calibration data job
		/// </summary>
		/// <param name="parameter">Parameter to use</param>
		/// <param name="callback">Callback for result</param>
		protected async override Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
		{
			// Recreated on every run so data from an earlier execution of this instance is never
			// reported.
			this._result = new Result();

			if (await BeginAsync(parameter.SensorInfo.DeviceID))
			{
				var authenticated = await AuthenticateAsync();
				if (authenticated)
				{
					var calibratedData = await this.ReadCalibratedDataAsync();
					// A null read counts as failure, so the method returns without mapping or
					// calling EndAsync.
					if (calibratedData != null)
					{
						this._result.CalibratedData = this._calibratedDataMapper.Map(calibratedData);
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
