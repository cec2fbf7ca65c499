using System.Linq;
using System.Threading.Tasks;
using CarouselView.FormsPlugin.Abstractions;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Tests.Logic;
using DRAVEVIO.SmartSensor.UI.Phone.Pages;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using Xamarin.Forms;
using Xunit;
using Label = Xamarin.Forms.Label;

namespace DRAVEVIO.SmartSensor.Tests.UI
{
    /// <summary>
    /// Pages with their view models, read through the bindings of their XAML and templates.
    /// </summary>
    [Collection("UI")]
    public class BindingTests
    {
        public BindingTests(TestApp app)
        {
        }

        [Fact]
        public async Task TheDashboard_ShowsTheAssetsCardsAndMenu()
        {
            var repository = new AssetRepository();
            await repository.PutAsync(new AssetExtendedResponse
            {
                UniqueID = "asset-ui-dashboard", AssetName = "Hall C fan motor", DeviceID = "S-ui-dashboard",
                AssetType = AssetTypeId.Motor, SensorType = SensorType.SmartSensor, SerialNumber = "NM-24-000999",
                Sensor = new SensorDetailsResponse { SensorIdentifier = "S-ui-dashboard" }
            });
            var page = new AssetDashboardPage();
            var dashboard = (AssetDashboardViewModel)page.ViewModel;

            dashboard.OnCreate(new AssetDashboardParameters(await repository.FindAsync(a => a.UniqueID == "asset-ui-dashboard")));
            await ViewModelTests.Eventually(() => dashboard.MenuItems.Any() && dashboard.DashboardCards.Count == 6);

            Assert.Equal("Hall C fan motor", page.Descendants().OfType<AssetCardView>().Single().AssetName);
            var menu = page.Descendants().OfType<MenuDropdown>().Single();
            Assert.Equal(dashboard.MenuItems, menu.ItemList);
            Assert.Same(dashboard.Commands["MenuItemSelected"], menu.OnItemSelected);
            var carousel = page.Descendants().OfType<CarouselViewControl>().Single();
            Assert.Same(dashboard.DashboardCards, carousel.ItemsSource);
            var cards = dashboard.DashboardCards.ToDictionary(c => c.Type, c =>
            {
                var view = (View)((DataTemplateSelector)carousel.ItemTemplate).SelectTemplate(c, carousel).CreateContent();
                view.BindingContext = c;
                return view;
            });
            Assert.Equal("NM-24-000999", cards[DashboardCardType.Asset].Descendants().OfType<Label>().Single(l => l.AutomationId == "SerialNumberValueLabel").Text);
            var sensorRows = cards[DashboardCardType.Sensor].Descendants().OfType<ListView>().Single().TemplatedItems;
            Assert.Contains(sensorRows, row => ((ViewCell)row).View.Descendants().OfType<Label>().Any(l => l.Text?.Trim() == "S-ui-dashboard"));
        }

        [Fact]
        public async Task TheSensorScan_ListsTheSimulatedSensors()
        {
            var page = new SensorScanPage();
            var scan = (SensorScanViewModel)page.ViewModel;

            scan.OnCreate(null);
            scan.OnStart();
            await ViewModelTests.Eventually(() => scan.NearbyDevices.Any(d => d.Name == "CM1234ABCD"));
            scan.OnStop();

            var rows = page.Descendants().OfType<ListView>().Single().TemplatedItems;
            Assert.Contains(rows, row => ((ViewCell)row).View.Descendants().OfType<Label>().Single(l => l.AutomationId == "SensorScanNameLabel").Text == "CM1234ABCD");
            Assert.Equal(scan.Title, page.Descendants().OfType<NavigationBar>().Single().Title);
        }
    }
}
