/*
 * Lets the user pick how a scanned sensor is activated. OnCreate takes the ActivationParameters
 * and turns the available methods into the two enable flags and a preselected choice. The two
 * select commands change that choice, and Done opens the vibration or flip activation page with
 * the device name. When no method is available, an error message is shown, and closing it makes
 * the asset list the root page.
 */
using Xamarin.Forms;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Activation method selection view model
    /// </summary>
    public class ActivationMethodSelectionViewModel : PageBaseViewModel
    {
        /// <summary>
        /// The chosen method; this class only assigns Vibration or ManualFlip to it, and the select
        /// commands set it without checking the enable flags.
        /// </summary>
        private ActivationMethod _activationMethod;
        private string _deviceName;

        public ActivationMethodSelectionViewModel()
        {
            Commands["SelectVibration"] = new Command(() => _activationMethod = ActivationMethod.Vibration);
            Commands["SelectFlip"] = new Command(() => _activationMethod = ActivationMethod.ManualFlip);
            Commands["Done"] = new Command(CmdDone);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // Without navigation data the device name, flags and choice keep their defaults.
            if(navigationData != null)
            {
                var activationParameters = navigationData as ActivationParameters;

                _deviceName = activationParameters.DeviceName;
                SetActivationMethod(activationParameters.AvailableMethod);
            }
        }

        public bool IsVibrationEnabled
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool IsFlipEnabled
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public ActivationMethod AvailableActivationMethods
        {
			get { return Get<ActivationMethod>(); }
        	set { Set(value); }
        }

        

        private async void CmdDone()
        {
            // Any value other than Vibration or ManualFlip matches no case, so Done then does
            // nothing.
            switch(_activationMethod)
            {
                case ActivationMethod.Vibration:
                    await Navigation.GoPageAsync<IVibrationActivationPage>(_deviceName);
                    break;
                case ActivationMethod.ManualFlip:
                    await Navigation.GoPageAsync<IFlipActivationPage>(_deviceName);
                    break;
            }
        }

        private void SetActivationMethod(ActivationMethod activationMethod)
        {
            AvailableActivationMethods = activationMethod;
			// Both flags are cleared first so that only the cases below turn them on, e.g.
			// ManualFlip leaves vibration off.
			IsFlipEnabled = false;
			IsVibrationEnabled = false;

            switch (activationMethod)
            {
				case ActivationMethod.Vibration:
                    _activationMethod = ActivationMethod.Vibration;
					IsVibrationEnabled = true;
					break;
				case ActivationMethod.ManualFlip:
                    _activationMethod = ActivationMethod.ManualFlip;
					IsFlipEnabled = true;
					break;
				// Both methods are enabled; the preselected choice is the only difference from
				// FlipAndVibration.
				case ActivationMethod.VibrationAndFlip:
                    _activationMethod = ActivationMethod.Vibration;
					IsFlipEnabled = true;
					IsVibrationEnabled = true;
					break;
				case ActivationMethod.FlipAndVibration:
                    _activationMethod = ActivationMethod.ManualFlip;
					IsFlipEnabled = true;
					IsVibrationEnabled = true;
					break;
				default:
					// Covers None and any value not listed, leaving the choice unchanged. The
					// message is not awaited, and its close callback makes the asset list the root
					// page.
					Popup.ShowMessageAsync(Localization.GetString("Text_Error"), Localization.GetString("Error_NoActivationSupported"),
											confirmText: Localization.GetString("Button_OK"), closedCallback: async (DialogResult dialogResult) =>
                                            {
                                                await Navigation.GoPageAsRootAsync<IAssetListPage>();
                                            });
					break;
			}
        }
  
    }
}
