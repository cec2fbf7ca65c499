/*
 * Reads the firmware version string of a smart sensor. ExecuteJobAsync begins a session for the
 * device ID, authenticates and reads the firmware, storing the string in a field. A non-null value
 * leads to EndAsync(true). OnEnd then hands the success flag, message and stored version to the
 * callback.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
	public class ReadFirmwareVersionSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
	{
		#region Fields -----------------------------------------------------------------------

		/// <summary>
		/// Written by ExecuteJobAsync and read by OnEnd. It is not cleared at the start of a run,
		/// so it keeps any earlier value until ReadFirmwareAsync is reached and returns.
		/// </summary>
		private string _firmwareVersion;

		#endregion

		#region CTOR -------------------------------------------------------------------------

		/// <summary>
		/// The constructor
		/// </summary>
		/// <param name="localization">Localization Manager</param>
		/// <param name="popup">Popup Manager</param>
		public ReadFirmwareVersionSmartSensorJob(ILocalization localization, IPopupManager popup)
			: base(localization, popup)
		{
		}

		#endregion

		/// <summary>
		/// Execute ReadFirmware job
		/// </summary>
		/// <param name="parameter">Parameter to use</param>
		/// <param name="callback">Callback for result</param>
		protected async override Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
		{
			if (await BeginAsync(parameter.SensorInfo.DeviceID))
			{
				var authenticated = await AuthenticateAsync();
				if (authenticated)
				{
					this._firmwareVersion = await ReadFirmwareAsync();
					// Null means the read failed, and the method then returns without calling
					// EndAsync.
					if (this._firmwareVersion != null)
					{
						await EndAsync(true);
					}
				}
			}
		}

		protected override void OnEnd(Device device, bool isSuccessful, string message)
		{
			this.Callback?.OnEnd(isSuccessful, message, this._firmwareVersion);
		}
	}
}
