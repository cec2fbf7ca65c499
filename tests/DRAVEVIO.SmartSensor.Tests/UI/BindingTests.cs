/*
 * Builds the phone app's pages in memory with their view models and checks what their XAML
 * bindings and templates produce. It walks the visual tree with Descendants and picks views by
 * AutomationId or type. Carousel templates are instantiated by hand and given a binding context,
 * and taps go through the first TapGestureRecognizer. Asynchronous loading is awaited with
 * ViewModelTests.Eventually before the tree is read. All tests share the "UI" collection's single
 * TestApp.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CarouselView.FormsPlugin.Abstractions;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Tests.Logic;
using DRAVEVIO.SmartSensor.UI.Phone;
using DRAVEVIO.SmartSensor.UI.Phone.Pages;
using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using Entry = Xamarin.Forms.Entry;
using Label = Xamarin.Forms.Label;
using MenuItem = DRAVEVIO.SmartSensor.UI.Phone.Views.MenuItem;

namespace DRAVEVIO.SmartSensor.Tests.UI
{
    /// <summary>
    /// Pages with their view models, read through the bindings of their XAML and templates.
    /// </summary>
    [Collection("UI")]
    public class BindingTests
    {
        /// <summary>
        /// xUnit passes in the collection's shared TestApp; the body doesn't use it, because
        /// TestApp's constructor has already set up Forms, the services and Application.Current.
        /// </summary>
        public BindingTests(TestApp app)
        {
        }

        [Fact]
        public async Task TheDashboard_ShowsTheAssetsCardsAndMenu()
        {
            var repository = new AssetRepository();
            // The dashboard is created from what FindAsync returns for this unique ID, so the
            // asset must be put into the repository first.
            await repository.PutAsync(new AssetExtendedResponse
            {
                UniqueID = "asset-ui-dashboard", AssetName = "Hall C fan motor", DeviceID = "S-ui-dashboard",
                AssetType = AssetTypeId.Motor, SensorType = SensorType.SmartSensor, SerialNumber = "NM-24-000999",
                Sensor = new SensorDetailsResponse { SensorIdentifier = "S-ui-dashboard" }
            });
            var page = new AssetDashboardPage();
            var dashboard = (AssetDashboardViewModel)page.ViewModel;

            dashboard.OnCreate(new AssetDashboardParameters(await repository.FindAsync(a => a.UniqueID == "asset-ui-dashboard")));
            // Menu and cards load asynchronously; the page is read only once menu items exist and
            // all six cards are present.
            await ViewModelTests.Eventually(() => dashboard.MenuItems.Any() && dashboard.DashboardCards.Count == 6);

            Assert.Equal("Hall C fan motor", page.Descendants().OfType<AssetCardView>().Single().AssetName);
            var menu = page.Descendants().OfType<MenuDropdown>().Single();
            Assert.Equal(dashboard.MenuItems, menu.ItemList);
            // Same instance: the menu's item-selected binding must point at the view model's
            // "MenuItemSelected" command itself.
            Assert.Same(dashboard.Commands["MenuItemSelected"], menu.OnItemSelected);
            var carousel = page.Descendants().OfType<CarouselViewControl>().Single();
            Assert.Same(dashboard.DashboardCards, carousel.ItemsSource);
            // Each card's view is built from the template the carousel's DataTemplateSelector
            // picks for it and bound to the card; ToDictionary throws if two cards share a type.
            var cards = dashboard.DashboardCards.ToDictionary(c => c.Type, c =>
            {
                var view = (View)((DataTemplateSelector)carousel.ItemTemplate).SelectTemplate(c, carousel).CreateContent();
                view.BindingContext = c;
                return view;
            });
            Assert.Equal("NM-24-000999", cards[DashboardCardType.Asset].Descendants().OfType<Label>().Single(l => l.AutomationId == "SerialNumberValueLabel").Text);
            var sensorRows = cards[DashboardCardType.Sensor].Descendants().OfType<ListView>().Single().TemplatedItems;
            // Trimming lets a row match even if its label pads the identifier with whitespace; the
            // null-conditional covers labels without text.
            Assert.Contains(sensorRows, row => ((ViewCell)row).View.Descendants().OfType<Label>().Any(l => l.Text?.Trim() == "S-ui-dashboard"));
        }

        [Fact]
        public void TheAssetListsFilterMenu_OpensWithAllAssetsChosen_AndFilters()
        {
            new NavigationManager().SetMainPage<IAssetListPage>(new AssetListViewModel.Parameters { IsLaunchedByNotification = true });
            var page = (AssetListPage)TestApp.ShownPage;
            var list = (AssetListViewModel)page.ViewModel;

            TestApp.Tap(page, "AssetListFilterImage");
            var menu = PopupNavigation.Instance.PopupStack.OfType<MenuPopup>().Single();
            var rows = menu.Descendants().OfType<ListView>().Single().TemplatedItems.Select(cell => (MenuItem)((ViewCell)cell).View).ToList();
            Assert.True(rows.Single(r => r.DataSource.Id == (int)MenuFilterAction.AllAssets).IsSelected);
            var favourites = rows.Single(r => r.DataSource.Id == (int)MenuFilterAction.Favorites);
            // Tapping Favorites must set a filter and close the popup, which the asserts check
            // after the view model is destroyed.
            favourites.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(favourites);
            list.OnDestroy();

            Assert.True(list.IsFilterItemSelected);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public async Task TheBackArrow_DoesWhatThePhonesBackKeyDoes()
        {
            // Clearing the recorded calls first means the wait below can only end on a GoBackAsync
            // that this tap causes.
            TestLogic.Pages.Calls.Clear();

            // A fresh SettingsPage is enough: its back arrow is found and tapped without the page
            // being shown.
            TestApp.Tap(new SettingsPage(), "NavigationBackButton");

            await TestLogic.Pages.Until("GoBackAsync");
        }

        [Fact]
        public void TheUnitsChosenInTheTutorial_AreStoredWhenItIsDone()
        {
            var storage = DependencyManager.Resolve<ILocalStorage>();
            storage.PutData("UserSawTutorial", false);
            var page = new TutorialPage();
            var tutorial = (TutorialViewModel)page.ViewModel;
            tutorial.OnCreate(null);
            var carousel = page.Descendants().OfType<DRAVEVIO.SmartSensor.UI.Phone.Views.CarouselView>().Single();
            // The step template is bound to the one step offering unit selection; Single fails if
            // none or several do.
            var unitsStep = (View)carousel.PageTemplate.CreateContent();
            unitsStep.BindingContext = tutorial.TutorialSteps.Single(s => s.ShowUnitStandartSelection);

            TestApp.Tap(unitsStep, "tutorialImperialRadioButtonId");
            // Done is tapped on the carousel, not the step, and only then must the chosen standard
            // be in local storage.
            TestApp.Tap(carousel, "DoneButtonId");

            Assert.Equal(MeasurementUnitStandard.Imperial, storage.GetData<MeasurementUnitStandard>("MeasurementUnitStandard"));
            storage.PutData("SaveTutorialSettings", false);
        }

        [Fact]
        public void AnEventsComment_IsPostedWhenEntered()
        {
            EventLogCommentRequest posted = null;
            var view = new EventView
            {
                EventLog = new EventLogResponse { EventLogIDList = new List<long> { 7 } },
                PostCommentCommand = new Command<EventLogCommentRequest>(comment => posted = comment)
            };
            new ViewCell { View = view };
            var entry = view.Descendants().OfType<Entry>().Single();

            entry.Text = "Bearing noise checked";
            // Completing the entry posts the text with the log's ID 7 through PostCommentCommand
            // and then empties the entry.
            entry.SendCompleted();

            Assert.Equal(("Bearing noise checked", 7L), (posted.Comment, posted.EventLogID));
            Assert.Equal("", entry.Text);
            // Called directly, the converter takes the comment as its parameter and takes
            // EventLogID 7 from the log's ID list.
            var request = (EventLogCommentRequest)((IValueConverter)view.Resources["EventLogRequestConverter"]).Convert(view.EventLog, null, "Noise gone", null);
            Assert.Equal(7L, request.EventLogID);
        }

        [Fact]
        public void TheTypeFilter_ShowsNoCountUnderAllAssetTypes()
        {
            var popup = AssetFilterPopup.Create(null, null);

            // As the asset list builds its type filter.
            popup.ItemsSource = new[] { new AssetTypeItemModel(new AssetType { AssetTypeName = "All asset types" }, -1), new AssetTypeItemModel(new AssetType { AssetTypeName = "Motor" }, 2) };

            var rows = popup.Descendants().OfType<ListView>().Single().TemplatedItems;
            // Each row's visible label texts are joined with spaces: "Motor 2" shows its count,
            // while the -1 count of the all-types row must be hidden.
            Assert.Equal(new[] { "All asset types", "Motor 2" }, rows.Select(row => string.Join(" ", ((ViewCell)row).View.Descendants().OfType<Label>().Where(l => l.IsVisible).Select(l => l.Text))));
        }

        [Fact]
        public async Task TheSensorScan_ListsTheSimulatedSensors()
        {
            var page = new SensorScanPage();
            var scan = (SensorScanViewModel)page.ViewModel;

            scan.OnCreate(null);
            // The scan runs between OnStart and OnStop; scanning stops once the simulated device
            // appears and before the list is read.
            scan.OnStart();
            await ViewModelTests.Eventually(() => scan.NearbyDevices.Any(d => d.Name == "CM1234ABCD"));
            scan.OnStop();

            var rows = page.Descendants().OfType<ListView>().Single().TemplatedItems;
            Assert.Contains(rows, row => ((ViewCell)row).View.Descendants().OfType<Label>().Single(l => l.AutomationId == "SensorScanNameLabel").Text == "CM1234ABCD");
            Assert.Equal(scan.Title, page.Descendants().OfType<NavigationBar>().Single().Title);
        }
    }
}
