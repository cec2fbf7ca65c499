/*
 * Sets up a phone dashboard whose carousel cards get their data templates in code, then watches
 * the view model so the carousel can move past its first card. A header can be shown or hidden
 * with an arrow button, and list selections are cleared as soon as they are made.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using System;
using System.ComponentModel;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssetDashboardPage : PageBase, IAssetDashboardPage
    {
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>();

        public AssetDashboardPage() : base(typeof(AssetDashboardViewModel), true)
        {
			// Must run first: it creates cardSelector, carouselView and mainLayout, which the
			// template setup below reads.
			InitializeComponent();
			// The card templates are built in code: each gets this page as root and the
			// carousel's ancestors, nearest first, as parentValues.
			var parentValues = new object[] { cardSelector, carouselView, mainLayout, this };
			cardSelector.EventTemplate = new DataTemplate(LoadEventLogsTemplate);
			cardSelector.HealthParametersTemplate = new DataTemplate(CreateHealthParametersView);
			// All four template objects share this one parentValues array and this page as root.
			cardSelector.OperationalParametersTemplate = new DataTemplate(new OperationalParametersTemplate { root = this, parentValues = parentValues }.LoadDataTemplate);
			cardSelector.AssetTemplate = new DataTemplate(new AssetDetailsTemplate { root = this, parentValues = parentValues }.LoadDataTemplate);
			cardSelector.SensorTemplate = new DataTemplate(new SensorSlideTemplate { root = this, parentValues = parentValues }.LoadDataTemplate);
			cardSelector.HistoryTemplate = new DataTemplate(new HistoryTemplate { root = this, parentValues = parentValues }.LoadDataTemplate);
			ViewModel.PropertyChanged += OnPropertyChanged;
        }


        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            AssetDashboardViewModel assetDashboardViewModel = ViewModel as AssetDashboardViewModel;
            // The jump happens only when SkipEventCard itself changed to true and the page is
            // active.
            if (e.PropertyName == "SkipEventCard" && assetDashboardViewModel.SkipEventCard && IsPageActive)
            {
                // Index 1 is the second card, so the card at index 0 is skipped.
                carouselView.Position = 1;
            }
        }

        private void OnExpandClicked(object sender, EventArgs e)
        {
            // if the header is visible hide it else show
            if (header.IsVisible)
            {
                header.IsVisible = false;
                // The arrow points up while the header is hidden and down while it is shown.
                expandImage.Source = ImageSource.FromFile("arrow_up_red");
            }
            else
            {
                header.IsVisible = true;
                expandImage.Source = ImageSource.FromFile("arrow_down_red");
            }
        }

        private void OnListItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ListView l = sender as ListView;
	        // Clearing the selection lets the same row be picked again, since the selection event
	        // fires only when the selected item changes.
	        if (l != null) l.SelectedItem = null;
        }
    }
}
