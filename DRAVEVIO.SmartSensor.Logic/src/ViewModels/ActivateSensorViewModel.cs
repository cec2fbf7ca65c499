/*
 * Runs the start of sensor activation. A command opens the barcode scanner after a camera
 * permission check. When the page starts again, the scanned QR code is turned into a device name,
 * and the sensor's firmware is fetched to decide which activation methods apply. The activation
 * method selection page is then opened with both. The _barcodeScanParameters field links the two
 * halves: it is set when the scan page is opened and cleared as soon as its result is read.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Activate sensor view model class
    /// </summary>
    public class ActivateSensorViewModel : PageBaseViewModel
    {
        #region Private Fields

        private BarcodeScanParameters _barcodeScanParameters;
        private string _deviceName;
        /// <summary>
        /// Static, so each new instance replaces the value shared by all instances;
        /// GetActivationMethodAsync reads it.
        /// </summary>
        private static IPlatformFeatures _platformFeatures;
        
        #endregion

        #region Constructor

        public ActivateSensorViewModel()
        {
            _platformFeatures = DependencyService.Get<IPlatformFeatures>();
            Commands["ReadQRCode"] = new Command(CmdReadQRCode);
        }

        #endregion

        #region Page Lifecycle

        public override void OnStart()
        {
            base.OnStart();

            // A non-null value means CmdReadQRCode opened a scan page, so this start is the return
            // from it and its result is handled.
            if (_barcodeScanParameters != null)
            {
                HandleQRCode();
            }
        }

        #endregion

        #region Commands

        private async void CmdReadQRCode()
        {
            // Ignores the command while a scan is pending. If camera permission is refused the
            // field stays null, so the command can be tried again.
            if (_barcodeScanParameters == null)
            {
                await Popup.ShowProgressAsync();
                if (await PermissionUtils.CheckPermissionAsync(PermissionType.Camera))
                {
                    _barcodeScanParameters = new BarcodeScanParameters
                    {
                        IsEnterQRCodeEnabled = false,
                        Title = Localization.GetString("Title_ActivateSensor")
                    };
                    await Navigation.GoPageAsync<IBarcodeScanPage>(_barcodeScanParameters);
                }
                // Reached on both paths, so the progress indicator is hidden whether or not the
                // scan page was opened.
                await Popup.HideProgressAsync();
            }
        }

        #endregion

        #region Private Methods

        private async Task<ActivationMethod> GetActivationMethodAsync()
        {
            var isVibrationSupported = _platformFeatures.IsVibrationActivationEnabled();
            var isFlippingSupported = await IsFlippingSupportedAsync(_deviceName, SensorType.SmartSensor);
            // Null means the firmware could not be read, so flipping is still offered.
            // VibrationAndFlip and FlipAndVibration both enable both methods, but the selection
            // page preselects vibration for the first and flip for the second.
            if (isFlippingSupported == null)
            {
                return isVibrationSupported ? ActivationMethod.VibrationAndFlip : ActivationMethod.ManualFlip;
            }
            if (isFlippingSupported.Value)
            {
                return isVibrationSupported ? ActivationMethod.FlipAndVibration : ActivationMethod.ManualFlip;
            }
            // Here the firmware is known to be too old for flipping, so only vibration remains, or
            // None when the platform has no vibration, which the selection page reports as an
            // error.
            return isVibrationSupported ? ActivationMethod.Vibration : ActivationMethod.None;
        }

        private string GetDeviceName(string deviceNameAndMacAddress)
        {
            if (deviceNameAndMacAddress == null)
            {
                return null;
            }
            // Returns the part after the first '/', e.g. "A/B/C" gives "B"; a code without '/'
            // splits into one element and gives null.
            return deviceNameAndMacAddress.Split('/')?.ElementAtOrDefault(1);
        }

        /// <summary>
        /// Returns null when the request fails or no firmware version parses. Otherwise true if the
        /// version is at least 7.8, e.g. "7.10" is read as minor version ten and gives true.
        /// </summary>
        private async Task<bool?> IsFlippingSupportedAsync(string sensorID, SensorType sensorType)
        {
            bool? isFlippingSupported = null;
            await ApiInvoker.InvokeAsync(SensorApi.GetSensor(sensorID, sensorType)
                                             .OnSucces((SensorResponse sensor) =>
                                             {
                                                 // FirmwareVersion takes precedence and
                                                 // BaseFirmwareVersion is read only when
                                                 // FirmwareVersion is null, so a present but
                                                 // unparseable FirmwareVersion leaves the result null
                                                 // instead of falling back.
                                                 if (sensor.FirmwareVersion != null)
                                                 {
                                                     bool firmwareSupported;
                                                     if (TryIsFlippingVersion(sensor?.FirmwareVersion, out firmwareSupported))
                                                     {
                                                         isFlippingSupported = firmwareSupported;
                                                     }
                                                 }
                                                 else
                                                 {
                                                     bool baseFirmwareSupported;
                                                     if (TryIsFlippingVersion(sensor?.BaseFirmwareVersion, out baseFirmwareSupported))
                                                     {
                                                         isFlippingSupported = baseFirmwareSupported;
                                                     }
                                                 }
                                             }));
            return isFlippingSupported;
        }

        private static bool TryIsFlippingVersion(string version, out bool supported)
        {
            Version parsed;
            // Version.TryParse needs at least major and minor parts, e.g. "7.8.1" compares as at
            // least 7.8 and gives true, while "7.7" gives false. A single number such as "8" fails
            // here and goes to the numeric comparison below.
            if (version != null && Version.TryParse(version, out parsed))
            {
                supported = parsed >= new Version(7, 8);
                return true;
            }
            double number;
            if (ParseUtils.TryParseDouble(version, out number))
            {
                supported = number >= AssetConstants.MinFlipEnabledFirmware;
                return true;
            }
            // Neither form parsed, so the caller leaves its result unchanged.
            supported = false;
            return false;
        }

        private async void HandleQRCode()
        {
            var barcode = _barcodeScanParameters.QRCode;
            // Cleared before any await, so a later OnStart cannot handle the same scan twice and
            // the scan command works again.
            _barcodeScanParameters = null;

            _deviceName = GetDeviceName(barcode);
            // A null barcode ends with no message; only a code without a device name part shows
            // the QR error.
            if (_deviceName != null)
            {
                await Navigation.GoPageAsync<IActivationMethodSelectionPage>(new Model.ActivationParameters
                {
                    AvailableMethod = await GetActivationMethodAsync(),
                    DeviceName = _deviceName
                });
            }
            else if (barcode != null)
            {
                await Popup.ShowMessageAsync(Localization.GetString("Title_QRError"));
            }
        }

        #endregion

    }
}
