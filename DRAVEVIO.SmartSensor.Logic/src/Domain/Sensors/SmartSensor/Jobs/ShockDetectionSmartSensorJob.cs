/*
 * Reads a smart sensor's damage report and classifies the asset as damaged, undamaged or in error.
 * ExecuteJobAsync resets the Result, begins a session, authenticates and requests the report. A
 * non-null report sets the status, and when damage is found it also sets a shock detection
 * feature, before EndAsync(true) is called. OnEnd overwrites the status with Error for any
 * unsuccessful end and then reports the Result.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ShockDetection;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using System.Threading.Tasks;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
	public class ShockDetectionSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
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
		public ShockDetectionSmartSensorJob(ILocalization localization, IPopupManager popup)
			: base(localization, popup)
		{
		}

		#endregion

		/// <summary>
		/// Execute Shock Detection job
		/// </summary>
		/// <param name="parameter">Parameter for job</param>
		protected async override Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
		{
			this._result = new Result();

			if (await BeginAsync(parameter.SensorInfo.DeviceID))
			{
				var authenticated = await AuthenticateAsync();
				if (authenticated)
				{
					var damageReport = await DamageReportAsync();

					if (damageReport != null)
					{
						// A null or empty DamageReport list counts as NoDamage, and one or more
						// entries means DamageDetected.
						this._result.Status = damageReport.DamageReport?.Any() ?? false
							? ResultStatus.DamageDetected
							: ResultStatus.NoDamage;

						if (this._result.Status == ResultStatus.DamageDetected)
						{
							// The feature is built only when damage is detected, so a NoDamage
							// result carries no feature.
							this._result.ShockDetectionFeature = FeatureFactorySmartSensor.BuildShockDetectionFeature(parameter.Asset, damageReport);
						}

						await EndAsync(true);
					}
				}
			}
		}

		protected override void OnEnd(Device device, bool isSuccessful, string message)
		{
			if (!isSuccessful)
			{
				// This overrides any status set earlier, so callers see Error whenever the job did
				// not succeed.
				this._result.Status = ResultStatus.Error;
			}
			this.Callback?.OnJobEnd(isSuccessful, message, this._result);
		}
	}
}
