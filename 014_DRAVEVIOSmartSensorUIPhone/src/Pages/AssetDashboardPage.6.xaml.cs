using DRAVEVIO.SmartSensor.LogicModules.Phone.Presenters;
using DRAVEVIO.SmartSensor.LogicModules.Phone.Presenters.DataModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class AssetDashboardPage : PageBase, IAssetDashboardPage {
		/// <summary>
		/// Code-behind only loads the XAML; the displayed values come from bindings on LatestScan,
		/// Freshness, AssetData and the related properties.
		/// </summary>
		public AssetDashboardPage () {
			// Must run before any named element such as mainLayout is accessed, since
			// InitializeComponent creates them.
			InitializeComponent ();
		}
	}
}
