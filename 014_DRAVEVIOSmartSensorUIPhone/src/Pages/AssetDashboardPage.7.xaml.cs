using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Utilities;
using DRAVEVIO.SmartSensor.UI.Phone.CustomControls;
using Mapsui.Geometries;
using DRAVEVIO.SmartSensor.UI.Phone.ViewModel;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using CarouselView.FormsPlugin.Abstractions;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Constants;
using Rg.Plugins.Popup.Pages;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.CustomAlerts;
using DRAVEVIO.SmartSensor.UI.Phone.Resources;
using DRAVEVIO.SmartSensor.Logic.Contracts.DataModels;
using Rg.Plugins.Popup.Contracts;
namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    /// <summary>
    ///     The AssetDashboard page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssetDashboardPage : PageBase, IAssetDashboardPage
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="AssetDashboardPage" /> class.
        /// </summary>
        public AssetDashboardPage()
        {
            // Builds the controls declared in the page's XAML layout, which is compiled ahead of
            // time because of the XamlCompilation attribute. Named elements from the layout are
            // null until this returns, so any code that touches them must run after this call.
            InitializeComponent();
        }
    }
}
