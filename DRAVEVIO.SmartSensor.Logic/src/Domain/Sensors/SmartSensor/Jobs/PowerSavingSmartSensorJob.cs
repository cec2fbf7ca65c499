/*
 * Synchronises a smart sensor's clock and then applies a power saving configuration, as one job
 * built on the shared smart sensor job base. ExecuteJobAsync runs a strict chain: begin a session
 * for the device ID, authenticate, write the current time, set the time zone from the parameter's
 * UTC offset, and map and write the power saving config. Only after all of these does it call
 * EndAsync(true). Each step runs only if the one before it reported success, so a later write
 * never follows a failed earlier one. OnEnd forwards the outcome to the job's callback.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.PowerSaving;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
	public class PowerSavingSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
	{

		#region CTOR -------------------------------------------------------------------------

		/// <summary>
		/// The constructor
		/// </summary>
		/// <param name="localization">Localization Manager</param>
		/// <param name="popup">Popup Manager</param>
		public PowerSavingSmartSensorJob(ILocalization localization, IPopupManager popup)
			: base(localization, popup)
		{
		}

		#endregion

		#region IAssetDataJob

		/// <summary>
		/// Execute power saving job
		/// </summary>
		/// <param name="parameter">Parameter to be used</param>
		/// <param name="callback">Callback call when the action finishes</param>
		protected async override Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
		{
			if (await BeginAsync(parameter.SensorInfo.DeviceID))
			{
				var authenticated = await AuthenticateAsync();
				if (authenticated)
				{
					// write current datetime
					var result = await this.WriteTimeAsync();
					if (result)
					{
					    var tz = await this.SetTimeZoneAsync(parameter.UtcOffset);
					    if (tz)
					    {
					        // The mapper turns the contract-level config from the parameter into
					        // the sensor-side model that SetPowerSavingConfigAsync expects.
					        var setPowerConfigMapper = new PowerSavingConfigMapperSmartSensor();
					        var powerSavingConfig = setPowerConfigMapper.Map(parameter.PowerSavingConfig);
					        var setConfigResult = await this.SetPowerSavingConfigAsync(powerSavingConfig);
					        if (setConfigResult)
					        {
					            // Success is declared only here; when any step fails, this method
					            // returns without calling EndAsync.
					            await this.EndAsync(true);
					        }
					    }
					}
				}
			}
		}

		protected override void OnEnd(Device device, bool isSuccessful, string message)
		{
		    // No result payload goes with the callback, only the success flag and the message.
		    this.Callback?.OnJobEnd(isSuccessful, message);
		}

		#endregion
	}
}
