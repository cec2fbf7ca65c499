/*
 * Scans for one sensor by device ID, then connects to it by running an SDK authentication job,
 * with an optional overall timeout. ExecuteUseCaseAsync starts the timer and then the scan; the
 * first scan status change other than Exits stops the scan and starts the job. With a timeout set,
 * a failed job is retried until it succeeds or the timer fires. When the timer fires, it stops the
 * scan and timer and reports failure. Without a timeout, one failed job ends the attempt, and
 * success cancels the timer before reporting.
 */
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using System.Threading.Tasks;
using System;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ScanAndConnectSensorUseCase : SdkBaseUseCase<ISdkJob, ScanAndConnectSensorUseCase.Parameter, ScanAndConnectSensorUseCase.ICallback>, ScanSensorsUseCase.ICallback, ICallback
	{
        public class Parameter : Domain.Sensors.Contracts.Jobs.Authenticate.Parameter 
		{
			public TimeSpan? Timeout { get; set; }
		}

		public interface ICallback
		{
			void OnConnectSuccess();
			void OnConnectFail();
		}

        private readonly ScanSensorsUseCase _scanSensorsUseCase;
		private bool _timeOut;
		private Timer _timer;
		/// <summary>
		/// Reset at each scan so only the first qualifying status change triggers a connect; later
		/// changes from the same scan are ignored.
		/// </summary>
		private bool _isDeviceFound;

        public ScanAndConnectSensorUseCase(IApiInvoker apiInvoker) : base(apiInvoker) 
        {
            _scanSensorsUseCase = new ScanSensorsUseCase();
        }

		protected override async Task ExecuteUseCaseAsync()
		{
			InitTimeout();
			await ScanAsync();
		}

		protected override void StopUseCase()
		{
			_timer?.Cancel();
            _scanSensorsUseCase.Stop();
		}

		protected override void OnNotSupportedForAssetType()
		{
			End(false);
		}

		private void End(bool isSuccess)
		{
			if (isSuccess)
			{
				Callback?.OnConnectSuccess();
			}
			else
			{
				Callback?.OnConnectFail();
			}
		}

        public void OnError(CommandError command)
        { }

        private async Task ScanAsync()
		{
			_isDeviceFound = false;
            // Asks for this one device only, and UseNearbyCache false makes it a fresh scan.
            await _scanSensorsUseCase.ExecuteAsync(new ScanSensorsUseCase.Parameters { RequestedSensorIds = new string[] { Parameters.SensorInfo.DeviceID }, ShowMessages = Parameters.ShowErrorMessages, UseNearbyCache = false }, this);
        }

		async void ScanSensorsUseCase.ICallback.OnScanSensorStatusChanged(Device sensorDevice, SensorStautusChangeType changeType)
		{
			if (!_isDeviceFound && changeType != SensorStautusChangeType.Exits)
			{
                _isDeviceFound = true;
                // Stops the scan before connecting; the timer keeps running, so the timeout still
                // applies to the connect attempts.
                _scanSensorsUseCase.Stop();
				await ConnectAsync();
			}
		}

        void ScanSensorsUseCase.ICallback.OnScanError(ScanError error)
		{
			End(false);
		}

		private async Task ConnectAsync()
		{
			await ExecuteSdkJobAsync();
		}

		async void Domain.Sensors.Contracts.Jobs.Authenticate.ICallback.OnJobEnd(bool isSuccessful, string message)
		{
			// After the timeout has already reported failure, late job results are dropped so no
			// second outcome is sent.
			if (_timeOut)
			{
				return;
			}

			if (isSuccessful)
			{
				// The connection is made, so the timeout no longer applies.
				_timer?.Cancel();
				End(true);
			}
			else if (Parameters.Timeout.HasValue && !_timeOut)
			{
				// Retries at once, with no delay, for as long as the timeout has not fired.
				await ConnectAsync();
			}
			else
			{
				// With no timeout set, the first failed job is final.
				End(false);
			}
		}

		private void InitTimeout()
		{
			_timeOut = false;

			if (Parameters.Timeout.HasValue)
			{
				_timer?.Cancel();
				_timer = TimerUtils.StartTimer(Parameters.Timeout.Value, OnTimeOut);
			}
		}

		private bool OnTimeOut()
		{
			// Set before stopping so that any job result arriving afterwards is ignored by
			// OnJobEnd.
			_timeOut = true;

			StopUseCase();
			End(false);
			return false;
		}
	}
}
