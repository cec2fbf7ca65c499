/*
 * Code-behind for the activation method selection page. It loads its markup and then listens for
 * property changes on its view model. It mirrors the AvailableActivationMethods value onto two
 * selectable buttons, flip and vibration, so that at most one of them ends up selected.
 */
using System.ComponentModel;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivationMethodSelectionPage : PageBase, Logic.Contracts.Views.IActivationMethodSelectionPage
    {
        public ActivationMethodSelectionPage() : base(typeof(ActivationMethodSelectionViewModel), true) {
            InitializeComponent();
            ViewModel.PropertyChanged += OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            var viewModel = ViewModel as ActivationMethodSelectionViewModel;
            // Only this property name is handled, and any other change is ignored. The string must
            // match the view model's property name exactly, or the buttons are never updated.
            if (e.PropertyName == "AvailableActivationMethods") {
                // FlipAndVibration and ManualFlip select flip, Vibration and None select
                // vibration, and any other value clears both buttons so no method looks chosen.
                if (viewModel.AvailableActivationMethods == Logic.Model.ActivationMethod.FlipAndVibration ||
                    viewModel.AvailableActivationMethods == Logic.Model.ActivationMethod.ManualFlip) {
                    // In each branch the other button is cleared before this one is set, so the
                    // two buttons are never selected at the same moment.
                    vibrationButton.IsSelected = false;
                    flipButton.IsSelected = true;
                }
                else if (viewModel.AvailableActivationMethods == Logic.Model.ActivationMethod.Vibration ||
                         viewModel.AvailableActivationMethods == Logic.Model.ActivationMethod.None) {
                    flipButton.IsSelected = false;
                    vibrationButton.IsSelected = true;
                }
                else {
                    flipButton.IsSelected = false;
                    vibrationButton.IsSelected = false;
                }
            }
        }
    }
}
