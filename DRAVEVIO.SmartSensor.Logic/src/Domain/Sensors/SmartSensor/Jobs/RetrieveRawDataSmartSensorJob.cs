/*
 * Downloads a smart sensor's raw data and wraps it into a raw data request for the caller.
 * ExecuteJobAsync clears the connection error flag, begins a session, authenticates and reads the
 * raw bytes, calling EndAsync(true) when they arrive. While the read runs, byte counts are turned
 * into whole percentages for the callback. A disconnection, a connection failure or a timeout sets
 * a flag before handing off to the base handler. OnEnd uses that flag to decide whether to build a
 * feature from the bytes or to report none.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
	public class RetrieveRawDataSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
	{
		#region Fields -----------------------------------------------------------------------

		/// <summary>
		/// Last percentage forwarded, used to drop repeats; because it starts at 0, an initial 0%
		/// report is not forwarded.
		/// </summary>
		private int _lastProgress;
		private byte[] _result;
		/// <summary>
		/// Set by any of the three connection failure handlers during a run and cleared at the
		/// start of each run.
		/// </summary>
		private bool _connectionError;

		#endregion

		#region CTOR -------------------------------------------------------------------------

		/// <summary>
		/// The constructor
		/// </summary>
		/// <param name="localization">Localization Manager</param>
		/// <param name="popup">Popup Manager</param>
		public RetrieveRawDataSmartSensorJob(ILocalization localization, IPopupManager popup)
			: base(localization, popup)
		{
		}

		#endregion

		/// <summary>
		/// Execute raw data job
		/// </summary>
		/// <param name="parameter">Parameter for raw data job</param>
		/// <param name="callback">Callback for raw data job</param>
		protected async override Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
		{
			this._connectionError = false;
			if (await BeginAsync(parameter.SensorInfo.DeviceID))
			{
				var authenticated = await AuthenticateAsync();
				if (authenticated)
				{
					this._result = await this.ReadRawDataAsync();
					if (this._result != null)
					{
				        await EndAsync(true);
					}
				}
			}
		}

		/// <summary>
		/// Report progress of raw data job
		/// </summary>
		/// <param name="current">current number of bytes downloaded</param>
		/// <param name="total">total number of bytes to be downloaded</param>
		public override void OnReadRawDataProgress(int current, int total)
		{
			// The percentage is truncated toward zero, so 512 of 2048 bytes gives 25 and 2047 of
			// 2048 gives 99.
			var progress = (int)((double)current / total * 100.0);
			// Only changes are forwarded, so consecutive updates that round to the same percentage
			// produce a single callback.
			if (progress != this._lastProgress)
			{
				Callback?.OnReadRawDataProgress(progress);
				this._lastProgress = progress;
			}
		}

		protected override void OnStatusChanged(Device device, string status)
		{
			Callback?.OnStatusChanged(status);
		}

		public override void OnDeviceDisconnected(Device device)
		{
			this._connectionError = true;
			base.OnDeviceDisconnected(device);
		}

		public override void OnDeviceConnectionFailed(Device device)
		{
			this._connectionError = true;
			base.OnDeviceConnectionFailed(device);
		}

		protected override void OnConnectionTimeout()
		{
			this._connectionError = true;
			base.OnConnectionTimeout();
		}

		protected override void OnEnd(Device device, bool isSuccessful, string message)
		{
            // After a connection error no feature is built and the callback receives null.
            // Otherwise the builder gets the asset, the downloaded bytes and the success flag.
            var feature = this._connectionError ? null : 
                FeatureFactorySmartSensor.BuildRawDataRequest(this.Parameter.Asset, this._result, isSuccessful);
			// The message passed to OnEnd is dropped, and the callback always receives an empty
			// string.
			Callback?.OnJobEnd(isSuccessful, string.Empty, feature);
		}
	}
}
