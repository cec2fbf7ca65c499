/*
 * Enables or disables speed synchronisation on a smart sensor, scheduled to start two minutes
 * ahead. ExecuteJobAsync keeps the callback argument, begins a session, authenticates and writes a
 * motor-type sync setting. That setting carries the requested Enable flag and a future UTC
 * timestamp, and EndAsync(true) follows on success. OnEnd runs the base handling first, then
 * reports to the kept callback and includes a synchronisation feature only on success.
 * IsSupportedAsync asks the firmware feature lookup whether EnableSpeedSync exists for the given
 * sensor type and version.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetSynchronization;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
	public class SetSynchronizationSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
	{
		#region Constants ----------------------------------------------------------------------

		/// <summary>
		/// Offset in seconds that is added to the current UTC epoch time to form the sync
		/// timestamp.
		/// </summary>
		private const int TwoMinutesDelaySecs = 120;

		#endregion

		#region Fields -------------------------------------------------------------------------

		/// <summary>
		/// Holds the callback given to ExecuteJobAsync; OnEnd reports through this field rather
		/// than through the base Callback property.
		/// </summary>
		private ICallback _callback;

		#endregion

		#region CTOR ---------------------------------------------------------------------------

		/// <summary>
		/// The constructor
		/// </summary>
		/// <param name="localization">Localization Manager</param>
		/// <param name="popup">Popup Manager</param>
		public SetSynchronizationSmartSensorJob(ILocalization localization, IPopupManager popup)
			: base(localization, popup)
		{
		}

		#endregion

		/// <summary>
		/// Execute write time job
		/// </summary>
		/// <param name="parameter">Parameter to be used</param>
		/// <param name="callback">Callback call when the action finishes</param>
		protected async override Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
		{
			this._callback = callback;
			if (await BeginAsync(parameter.SensorInfo.DeviceID))
			{
				var authenticated = await AuthenticateAsync();
				if (authenticated)
				{
					// The timestamp is cast to int, so a current time of 1,000,000 epoch seconds
					// is sent as 1,000,120.
					var speedSync = new SmartSensorSpeedSync
					{
						Enable = parameter.Enable,
						Timestamp = (int)DateUtils.GetUtcEpochSecondsNow() + TwoMinutesDelaySecs,
						SensorType = SpeedSyncSensorType.Motor
					};

					var result = await this.SetSyncSpeedAsync(speedSync);
					if (result)
					{
				        await EndAsync(true);
					}
				}
			}
		}

		protected override void OnEnd(Device device, bool isSuccessful, string message)
		{
			base.OnEnd(device, isSuccessful, message);
			if (isSuccessful)
			{
				// The feature is built from the parameter's asset and Enable flag, not from any
				// response returned by the sensor.
				var res = new Result() { SynchronizationFeature = FeatureFactorySmartSensor.BuildSyncSpeedFeature(Parameter.Asset, Parameter.Enable) };
				this._callback?.OnJobEnd(isSuccessful, message, res);
			}
			else
			{
				// A failed run sends a null Result.
				this._callback?.OnJobEnd(isSuccessful, message, null);
			}
		}

		public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
		{
			return await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "EnableSpeedSync");
		}
	}
}
