/*
 * Shows a popup where the user picks clockwise or counter-clockwise rotation, and reports the
 * choice through a callback when it closes. Tapping the switch flips a flag and swaps which of two
 * images is visible. OK closes the popup and passes the chosen direction with an Ok result. Cancel
 * closes it with a Cancel result.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeedRotationDirectionPopup : PopupBase
    {
        private readonly RotationDirectionEventHandler _closedCallback;
        
        /// <summary>
        /// Starts as clockwise, and each switch tap flips it.
        /// </summary>
        private bool _clockwise = true;

        public SpeedRotationDirectionPopup(RotationDirectionEventHandler closedCallback)
        {
            InitializeComponent();
            _closedCallback = closedCallback;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so only OK or Cancel can dismiss the
            // popup.
            return true;
        }

        private void OnOkTapped(object sender, EventArgs e)
        {
            Close();
            SpeedRotationDirection direction = _clockwise ? SpeedRotationDirection.Clockwise : SpeedRotationDirection.CounterClockwise;
            _closedCallback?.Invoke(DialogResult.Ok, direction);
        }

        private void OnCancelTapped(object sender, EventArgs e)
        {
            Close();
            // The direction here is always Clockwise, whatever was toggled, so callers must check
            // the result before using it.
            _closedCallback?.Invoke(DialogResult.Cancel, SpeedRotationDirection.Clockwise);
        }

        private void OnSwitchDirectionTapped(object sender, EventArgs e)
        {
            _clockwise = !_clockwise;
            UpdateDirectionImage(_clockwise);
        }

        private void UpdateDirectionImage(bool selected)
        {
            // Exactly one of the two images is shown at a time, matching the flag.
            clockwiseImage.IsVisible = selected;
            ctclockwiseImage.IsVisible = !selected;
        }

        public static SpeedRotationDirectionPopup Create(RotationDirectionEventHandler closedCallback)
        {
            // Only builds the popup; the caller must still display it.
            var popup = new SpeedRotationDirectionPopup(closedCallback);
            return popup;
        }
    }
}
