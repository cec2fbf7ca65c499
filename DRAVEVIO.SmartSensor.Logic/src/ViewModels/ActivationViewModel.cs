/*
 * Scans for the one sensor whose name arrives as navigation data, connects to it, and returns to
 * the asset list once a connection is obtained. OnStart begins a scan through ScanSensorsUseCase
 * with this view model as the callback, and OnStop stops the scan and any vibration. Any scan
 * status change other than Exits starts Connect. Connect stops scanning, awaits a connection and
 * then either finishes or restarts scanning. The Vibrate command and StopVibration share
 * _isVibrating, so the vibration service is stopped only after it was started.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;
using Device = DRAVEVIO.Connectivity.SDK.Core.Model.Device;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class ActivationViewModel : PageBaseViewModel, ScanSensorsUseCase.ICallback
    {
        public string DeviceName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public bool IsConnected
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        private readonly ScanSensorsUseCase _scanSensorUseCase;
        private readonly IVibrationService _audioService;
        private readonly IConnectionManager _connectionManager;

        /// <summary>
        /// Set only by CmdVibrate and cleared only by StopVibration, which checks it before calling
        /// the service.
        /// </summary>
        private bool _isVibrating = false;

        public ActivationViewModel()
        {
            IsConnected = false;
            _isVibrating = false;

            _audioService = DependencyService.Get<IVibrationService>();
            _scanSensorUseCase = new ScanSensorsUseCase();
            _connectionManager = ConnectivityCoreSdk.ConnectionManager;

            Commands["Cancel"] = new Command(CmdCancel);
            Commands["Vibrate"] = new Command(CmdVibrate);

        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            if (navigationData != null)
            {
                // DeviceName becomes the only requested sensor id in StartScanning; `as` leaves it
                // null when the data is not a string.
                DeviceName = navigationData as string;
            }
        }

        public override void OnStart()
        {
            base.OnStart();

            // Scanning restarts on every OnStart, so the search resumes when the page becomes
            // active again.
            StartScanning();
        }

        public override void OnStop()
        {
            base.OnStop();

            StopScanning();
            StopVibration();
        }

        public override async void OnBackRequested()
        {
            // Once a sensor has connected, back leads to the asset list rather than the previous
            // page.
            if (IsConnected)
            {
                await Navigation.ReturnPageAsync<IAssetListPage>();
            }
            else
            {
                await Navigation.GoBackAsync();
            }
        }

        private void CmdCancel()
        {
            OnBackRequested();
        }

        private void CmdVibrate()
        {
            _audioService.StartVibration();
            _isVibrating = true;
        }

        public void OnScanSensorStatusChanged(Device sensorDevice, SensorStautusChangeType changeType)
        {
            // Every change type except Exits counts as the sensor being present and starts a
            // connection attempt.
            if (changeType != SensorStautusChangeType.Exits)
            {
                Connect(sensorDevice);
            }
        }

        public void OnScanError(ScanError error)
        {

        }

        /// <summary>
        /// Scanning stops before connecting so that no second status change starts another Connect
        /// while this one is awaiting. If no connection is returned and the page is still started,
        /// scanning restarts to try again.
        /// </summary>
        private async void Connect(Device device)
        {
            StopScanning();

            var connection = await _connectionManager.GetConnectionAsync(device);
            if (connection != null)
            {
                StopVibration();
                IsConnected = true;
                // The connection is used only to set IsConnected; after a 2000 ms pause it is
                // closed before returning to the asset list.
                await Task.Delay(2000);
                await _connectionManager.CloseConnectionAsync(device);

                await Navigation.ReturnPageAsync<IAssetListPage>();
            }
            else if (IsPageActive)
            {
                StartScanning();
            }
        }

        private async void StartScanning()
        {
            // Passing this as the callback routes scan results to OnScanSensorStatusChanged and
            // OnScanError.
            await _scanSensorUseCase.ExecuteAsync(new ScanSensorsUseCase.Parameters
            {
                RequestedSensorIds = new[] { DeviceName },
                ShowMessages = true
            }, this);
        }

        private void StopScanning()
        {
            _scanSensorUseCase.Stop();
        }

        private void StopVibration()
        {
            if (_isVibrating)
            {
                _audioService.StopVibration();
                _isVibrating = false;
            }
        }
    }
}
