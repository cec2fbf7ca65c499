/*
 * A firmware update page that switches between a progress bar and a loading icon as the update
 * state changes. The constructor hands the view model type to PageBase and then subscribes to its
 * PropertyChanged event. Only UpdateState notifications change what is shown, and the two
 * indicators are always set to opposite visibility.
 */
using System.ComponentModel;
using WELLATO.XForms.Controls;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirmwareUpdatePage : PageBase, IFirmwareUpdatePage
    {
        public FirmwareUpdatePage() : base(typeof(FirmwareUpdateViewModel), true)
        {
            InitializeComponent();

            // The subscription comes after InitializeComponent because the handler sets
            // progressBar and loadingIcon, which the XAML creates there.
            ViewModel.PropertyChanged += OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var viewModel = ViewModel as FirmwareUpdateViewModel;

            if (e.PropertyName == nameof(viewModel.UpdateState))
            {
                // Only WritingFirmware and WritingFlashLoader show the progress bar; every other state, including
                // any added later, falls back to the loading icon.
                bool isProgressVisible = (viewModel.UpdateState == UpdateFirmwareState.WritingFirmware || viewModel.UpdateState == UpdateFirmwareState.WritingFlashLoader);

                // Both flags are set on each state change, so exactly one of the two indicators is
                // visible.
                progressBar.IsVisible = isProgressVisible;
                loadingIcon.IsVisible = !isProgressVisible;
            }
        }
    }
}
