/*
 * Shows the asset list on the phone. The constructor sets fixed row heights, clears each tap
 * selection and ends pull-to-refresh at once. Search box text changes go to the view model's
 * command.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssetListPage : PageBase, IAssetListPage
    {
        public AssetListPage()
            : base(typeof(AssetListViewModel), true)
        {
            InitializeComponent();
            HasMenu = true;
            assetListView.RowHeight = Views.AssetCardView.GetHeight();
            assetListView.ItemSelected += (sender, e) =>
            {
                // Clearing the selection raises ItemSelected again with a null item, and this
                // check stops that second call from doing anything.
                if(assetListView.SelectedItem != null || e.SelectedItem != null)
                {
                    ((ListView)sender).SelectedItem = null;
                }
            };

            assetListView.Refreshing += (s, e) =>
            {
                // Only hides the refresh spinner; the handler reloads nothing.
                assetListView.IsRefreshing = false;
            };
        }
        private void OnSearchInputChanged(object sender, TextChangedEventArgs e)
        {
            // If the BindingContext is not an AssetListViewModel, the search text is ignored.
            if (this.BindingContext is AssetListViewModel viewModel)
            {
                viewModel.Commands["OnSearchInputChanged"].Execute(e.NewTextValue);
            }
        }
    }
}
