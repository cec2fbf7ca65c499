/*
 * An activation page that waits for the view model to report a connection while a 45-second
 * countdown and a flip animation run. PropertyChanged switches to the success screen once
 * IsConnected becomes true. When the countdown finishes first, the error screen is shown instead,
 * and Try again restarts the countdown and animation. The three screens are toggled only through
 * their IsVisible flags.
 */
using System;
using System.ComponentModel;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlipActivationPage : PageBase, IFlipActivationPage
    {
        private static ILocalization Localization = DependencyService.Get<ILocalization>(DependencyFetchTarget.GlobalInstance);

        public FlipActivationPage() : base(typeof(ActivationViewModel), true)
        {
            InitializeComponent();

            // The subscription comes after InitializeComponent so the screen fields that
            // ShowConnectionSucces sets already exist.
            ViewModel.PropertyChanged += OnPropertyChanged;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This runs each time the page appears, so returning to the page restarts the
            // countdown. It uses the same 45 seconds as StartFlipAnimate.
            remainedTimeView.StartTimer(45);
            flipAnimation.StartAnimation();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var viewModel = ViewModel as ActivationViewModel;

            if (e.PropertyName == nameof(viewModel.IsConnected))
            {
                // A change of IsConnected to false does nothing, so a screen that is already shown
                // stays as it is.
                if (viewModel.IsConnected)
                {
                    ShowConnectionSucces();
                }
            }
        }

        private void OnTryAgainClicked(object sender, System.EventArgs e)
        {
            StartFlipAnimate();
        }
        private void OnRemainTimeFinished(object sender, EventArgs e)
        {
            // Timer expiry shows the error screen unless the success screen is already shown.
            if (successScreen.IsVisible)
            {
                return;
            }
            ShowErrorContent();
        }

        private void StartFlipAnimate()
        {
            // Show/Hide contents
            flippingScreen.IsVisible = true;
            errorScreen.IsVisible = false;

            // Start timer and flip animation
            remainedTimeView.StartTimer(45);
            flipAnimation.StartAnimation();
        }

        private void ShowConnectionSucces()
        {
            // Show/Hide contents
            flippingScreen.IsVisible = false;
            errorScreen.IsVisible = false;
            successScreen.IsVisible = true;
        }

        /// <summary>
        /// successScreen is left unchanged here; the early return in OnRemainTimeFinished keeps the
        /// error screen from appearing once success is shown.
        /// </summary>
        private void ShowErrorContent()
        {
            // Show/Hide contents

            flippingScreen.IsVisible = false;
            errorScreen.IsVisible = true;
        }
    }
}
