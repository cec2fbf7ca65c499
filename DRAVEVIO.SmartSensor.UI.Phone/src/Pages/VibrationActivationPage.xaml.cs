/*
 * Code-behind for the vibration activation flow, which switches between confirmation, vibration,
 * error and success panels on one page. Pressing OK shows the vibration panel, starts a countdown
 * of 30 and an animation, and runs the Vibrate command. The success panel appears when the view
 * model reports IsConnected as true. If the countdown ends first, the error panel appears instead.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VibrationActivationPage : PageBase, IVibrationActivationPage
    {
        public VibrationActivationPage() 
            : base(typeof(ActivationViewModel), true)
        {
            InitializeComponent();

            // Listens to the view model so that a connection result can switch panels as soon as
            // it arrives.
            ViewModel.PropertyChanged += OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This cast depends on the base page having built an ActivationViewModel from the type
            // given to its constructor.
            var viewModel = ViewModel as ActivationViewModel;
            if (e.PropertyName == "IsConnected" && viewModel.IsConnected)
            {
                ShowConnectionSucces();
            }
        }

        private void OnOkClicked(object sender, EventArgs e)
        {
            vibrationScreen.IsVisible = true;
            confirmationScreen.IsVisible = false;
            errorScreen.IsVisible = false;
            remainedTimeView.StartTimer(30);
            vibrationAnimation.StartAnimation();
            ViewModel.Commands["Vibrate"].Execute(null);
        }

        private void ShowConnectionSucces()
        {
            vibrationScreen.IsVisible = false;
            confirmationScreen.IsVisible = false;
            errorScreen.IsVisible = false;
            successScreen.IsVisible = true;
        }

        private void ShowErrorContent()
        {
            // Only the vibration panel is hidden here, because OnOkClicked already hid the
            // confirmation panel before starting the countdown.
            vibrationScreen.IsVisible = false;
            errorScreen.IsVisible = true;
        }

        /// <summary>
        /// Reaching the end of the countdown before the success screen is shown counts as a failed
        /// activation and shows the error screen.
        /// </summary>
        private void OnRemainTimeFinished(object sender, EventArgs e)
        {
            if (successScreen.IsVisible)
            {
                return;
            }
            ShowErrorContent();
        }
    }
}
