/*
 * Asks the user a yes-or-no question and reports the answer through a callback: tapping Yes passes
 * DialogResult.Ok and tapping No passes DialogResult.Cancel, each after calling Close.
 */
using System;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SensorMountedPopup : PopupBase
    {
        private readonly DialogClosedEventHandler _closedCallback;

        /// <summary>
        /// Instances are built through Create. The callback may be null, and then a tap closes
        /// without reporting anything.
        /// </summary>
        private SensorMountedPopup(DialogClosedEventHandler closedCallback)
        {
            InitializeComponent();
            _closedCallback = closedCallback;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button does not
            // dismiss the popup without an answer.
            return true;
        }

        private void OnYesTapped(object sender, EventArgs e)
        {
            Close();

            // The callback runs only after Close has been called.
            _closedCallback?.Invoke(DialogResult.Ok);
        }

        private void OnNoTapped(object sender, EventArgs e)
        {
            Close();

            _closedCallback?.Invoke(DialogResult.Cancel);
        }

        public static SensorMountedPopup Create(DialogClosedEventHandler closedCallback)
        {
            return new SensorMountedPopup(closedCallback);
        }
    }
}
