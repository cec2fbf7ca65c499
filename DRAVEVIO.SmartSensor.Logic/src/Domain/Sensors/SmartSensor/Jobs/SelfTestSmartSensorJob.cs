/*
 * Runs a self test on a smart sensor and turns its outcome into a self test feature for the asset.
 * ExecuteJobAsync resets the Result, begins a session, authenticates and sends a self test request
 * whose NewTest flag comes from parameter.TriggerNewTest. A non-null response is built into the
 * Result's SelfTestFeature before EndAsync(true) is called. OnEnd then passes the Result to the
 * callback.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
	public class SelfTestSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
	{
		#region Fields -----------------------------------------------------------------------

		private Result _result;

		#endregion

		#region CTOR -------------------------------------------------------------------------

		/// <summary>
		/// The constructor
		/// </summary>
		/// <param name="localization">Localization Manager</param>
		/// <param name="popup">Popup Manager</param>
		public SelfTestSmartSensorJob(ILocalization localization, IPopupManager popup)
			: base(localization, popup)
		{
		}

		#endregion

		/// <summary>
		/// Execute start self test job
		/// </summary>
		/// <param name="parameter">Parameter for job</param>
		protected async override Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
		{
			// Created fresh on every run; if no test response arrives, SelfTestFeature stays unset
			// in what OnEnd reports.
			this._result = new Result();

			if (await BeginAsync(parameter.SensorInfo.DeviceID))
			{
				var authenticated = await AuthenticateAsync();
				if (authenticated)
				{
					var selfTest = await SelfTestAsync(new SmartSensorSelfTestRequest { NewTest = parameter.TriggerNewTest });

					// A null response skips both building the feature and calling EndAsync.
					if (selfTest != null)
					{
						this._result.SelfTestFeature = FeatureFactorySmartSensor.BuildSelfTestFeature(parameter.Asset, selfTest);

						await EndAsync(true);
					}
				}
			}
		}

		protected override void OnEnd(Device device, bool isSuccessful, string message)
		{
			this.Callback?.OnJobEnd(isSuccessful,message, this._result);
		}
	}
}
