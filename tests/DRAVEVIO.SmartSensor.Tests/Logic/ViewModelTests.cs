/*
 * Drives the view models as their pages would, through OnCreate, OnStart, OnStop and their
 * Commands, with the app's DependencyManager container that TestLogic starts. TestLogic's two
 * Screen proxies receive every popup and navigation call, and the tests read page parameters from
 * _pages.ArgsOf to create the next view model the way the page would. The constructor resets both
 * proxies and forwards each session the app stores into the fixture's session store; Dispose
 * undoes the subscription and the popup answers. SignInAsync, SynchronizeAsync and
 * OpenDashboardAsync bring a test to its starting point, and Eventually and Screen.Until poll
 * every 50 ms for up to 30 s. Tests that change the fixture's seed, such as users, sensors, assets
 * or passkeys, put it back before they end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Tests.LocalDb;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xamarin.Forms;
using Xunit;
using DTOUnitStandard = DRAVEVIO.DataTransferObjects.Enumerations.MeasurementUnitStandard;

namespace DRAVEVIO.SmartSensor.Tests.Logic
{
    /// <summary>
    /// The view models as their pages drive them (OnCreate, OnStart, OnStop and the commands the
    /// page binds), with the app's own container, against the stand-in cloud server and the
    /// simulated sensors; the popups and pages land on the test's screen.
    /// </summary>
    [Collection("Cloud")]
    public class ViewModelTests : IDisposable
    {
        private readonly CloudFixture _cloud;
        /// <summary>
        /// The same proxy instances for every test in the process, because TestLogic registers them
        /// once; the constructor therefore clears what the last test left.
        /// </summary>
        private readonly Screen _popups;
        private readonly Screen _pages;
        private readonly ISessionStore _session;
        private readonly LocalizationTests.MemoryStorage _storage;

        public ViewModelTests(CloudFixture cloud)
        {
            TestLogic.Init();
            _cloud = cloud;
            _cloud.Connectivity.IsOnline = true;
            _popups = TestLogic.Popups;
            _pages = TestLogic.Pages;
            // Both proxies start each test with no recorded calls and no per-method answers, so
            // Until can't match a call from an earlier test.
            foreach (var screen in new[] { _popups, _pages })
            {
                // With Ok as the default answer, confirmations and messages close by themselves
                // unless a test asks for something else.
                screen.Answer = new object[] { DialogResult.Ok };
                screen.AnswerTo.Clear();
                screen.Calls.Clear();
            }
            // Pages get no answer, so a navigation that passes a closing callback (the firmware
            // page's, for one) waits until the test calls it itself.
            _pages.Answer = null;
            // The cast holds because TestLogic registers a MemoryStorage as ILocalStorage; the
            // tests edit the very storage the app reads.
            _storage = (LocalizationTests.MemoryStorage)DependencyManager.Resolve<ILocalStorage>();
            // The app has one session store; the HTTP client it shares with the fixture takes the
            // fixture's, so that one gets each session the app stores.
            _session = DependencyManager.Resolve<ISessionStore>();
            // Each session the app stores (after login or logout) is copied to the fixture, whose
            // session store gives the token to the shared HTTP client.
            _session.OnSessionChanged += OnSessionChanged;
        }

        public void Dispose()
        {
            // Unsubscribing stops this finished test's handler from writing later sessions into
            // the fixture.
            _session.OnSessionChanged -= OnSessionChanged;
            _popups.Answer = null;
            _popups.AnswerTo.Clear();
            // The constructor doesn't clear AnswerLaterTo, so a passkey answer left here would go
            // on answering passkey popups in the next test.
            _popups.AnswerLaterTo.Clear();
        }

        [Fact]
        public async Task TheAppStartsOnTheSplashPage_WhereANewUserIsShownTheUserAgreementFirst()
        {
            // Removing the start-up choices makes the app treat the phone as a new user's.
            foreach (var key in new[] { "AcceptUserAgreement", "PreferredLanguage", "UserSawChinaLaw", "UserSawTutorial" })
            {
                _storage.Remove(key);
            }
            // The language popup's closing callback takes one value, the language name.
            _popups.AnswerTo["ShowLanguageSelectorPopupAsync"] = new object[] { "Svenska" };
            // No on the China law popup; the hosting location stays Global, as the last assertion
            // shows.
            _popups.AnswerTo["ShowChinaLawPopupAsync"] = new object[] { DialogResult.No };
            // Skips the newer app version the server offers.
            _popups.AnswerTo["ShowMessageAsync"] = new object[] { DialogResult.Cancel };

            // Starts the app logic again, as a fresh app launch does; the splash page is set as
            // the main page.
            AppLogic.Current.OnConstruct(false);
            AppLogic.Current.OnCreate();
            await _pages.Until("SetMainPage<ISplashLoadingPage>");
            // The test builds the splash view model with the argument the navigation passed, as
            // the page would when it appears.
            new SplashLoadingViewModel().OnCreate(_pages.ArgsOf["SetMainPage<ISplashLoadingPage>"][0]);
            await _pages.Until("GoPageAsRootAsync<ITutorialPage>");

            // Only calls starting with Show are compared, and ShowSync calls are left out, so the
            // order covers the start-up prompts alone.
            Assert.Equal(new[] { "ShowUserAgreementAsync", "ShowLanguageSelectorPopupAsync", "ShowChinaLawPopupAsync", "ShowMessageAsync Title_NewAppVersion Text_NewAppVersion Button_Skip Button_Update" },
                _popups.Calls.Where(c => c.StartsWith("Show", StringComparison.Ordinal) && !c.StartsWith("ShowSync", StringComparison.Ordinal)));
            // "sv" is the code stored for the Svenska choice.
            Assert.Equal(("sv", HostingLocation.Global), (_storage.GetData<string>("PreferredLanguage"), _storage.GetData<HostingLocation>("HostingLocation")));
        }

        [Fact]
        public async Task SigningIn_ShowsTheErrorOfAWrongPassword_AndUploadsTheUnitsChosenInTheTutorial()
        {
            // Without UserSawTutorial the unit choice is held back until a user has signed in.
            _storage.Remove("UserSawTutorial");
            var tutorial = new TutorialViewModel();
            tutorial.OnCreate(null);
            // Imperial is picked before sign-in; the server profile gets it only after the later
            // successful login.
            tutorial.Commands["SelectUnitStandartCommand"].Execute(MeasurementUnitStandard.Imperial);
            tutorial.Commands["DoneCommand"].Execute(null);
            await _pages.Until("GoPageAsRootAsync<ILoginPage>");

            // SignIn takes the password first. A wrong one makes the server's error text appear in
            // a message popup.
            SignIn("wrong password");
            await _popups.Until("ShowMessageAsync The user name or password is incorrect.");
            await SignInAsync();

            Assert.All(_cloud.State.Users.Single(u => u.UserName == CloudFixture.UserName).Profile.userMeasurementUnits,
                u => Assert.Equal(2, (int)u.measurementUnitStandard));
            // The flag for pending tutorial settings is false once they are uploaded.
            Assert.False(_storage.GetData<bool>("SaveTutorialSettings"));
        }

        [Fact]
        public async Task LoggingOut_EndsTheSessionOnlyWhenConfirmed()
        {
            await SignInAsync();
            var menu = new NavigationViewModel();

            // Cancel on the confirmation has to leave the session in place.
            _popups.Answer = new object[] { DialogResult.Cancel };
            menu.Commands["Logout"].Execute(null);
            Assert.NotNull(_session.AuthSession);
            _popups.Answer = new object[] { DialogResult.Ok };
            menu.Commands["Logout"].Execute(null);
            // After the confirmed logout the app returns to the login page; the session is cleared
            // then.
            await _pages.Until("GoPageAsRootAsync<ILoginPage>");

            Assert.Null(_session.AuthSession);
        }

        [Fact]
        public async Task AnAccount_IsDeletedOnlyWhenConfirmed()
        {
            // Signs in as a second seeded user, so deleting the account doesn't remove the user
            // the other tests sign in with.
            await SignInAsync("robin@example.com", "robin1234");
            var robin = _cloud.State.Users.Single(u => u.UserName == "robin@example.com");
            var settings = new SettingsViewModel();

            _popups.Answer = new object[] { DialogResult.Cancel };
            settings.Commands["DeleteAccount"].Execute(null);
            // Cancelled, the account is still on the server.
            Assert.Contains(_cloud.State.Users, u => u.UserName == "robin@example.com");
            _popups.Answer = new object[] { DialogResult.Ok };
            settings.Commands["DeleteAccount"].Execute(null);
            await _pages.Until("GoPageAsRootAsync<ILoginPage>");

            Assert.DoesNotContain(_cloud.State.Users, u => u.UserName == "robin@example.com");
            Assert.Null(_session.AuthSession);
            // As the seed has it, for the other tests.
            _cloud.State.Users.Add(robin);
        }

        [Fact]
        public async Task SavedSettings_ReachTheUsersProfile()
        {
            await SignInAsync();
            var settings = new SettingsViewModel();
            settings.OnCreate(null);
            // The unit settings load asynchronously after OnCreate; the first one is picked only
            // once there is one.
            await Eventually(() => settings.Settings.Any());
            var unit = settings.Settings.First();
            // Flips whatever the current choice is, so the test holds whichever state an earlier
            // test left.
            var imperial = !unit.IsImperialSelected;

            unit.IsImperialSelected = imperial;
            settings.UseHighResolutionPicture = false;
            settings.SelectedLanguage = "Deutsch";
            // OnStop saves the page's changes to the server.
            settings.OnStop();

            var profile = _cloud.State.Users.Single(u => u.UserName == CloudFixture.UserName).Profile;
            // Turning high resolution off shows on the server as useReducedSizeForPictures true.
            await Eventually(() => profile.useReducedSizeForPictures);
            // The page opened again on the same view model saves again.
            settings.OnCreate(null);
            settings.UseHighResolutionPicture = true;
            settings.OnStop();
            await Eventually(() => !profile.useReducedSizeForPictures);
            // "de" is the code stored for the Deutsch choice.
            Assert.Equal("de", profile.userLanguage.languageCode);
            // 2 for Imperial and 1 for Metric, so the saved unit group carries the flipped choice.
            Assert.Equal(imperial ? 2 : 1, (int)profile.userMeasurementUnits.Single(u => u.measurementUnitGroupID == unit.MeasurementUnitID).measurementUnitStandard);
        }

        [Fact]
        public async Task TheAssetList_ShowsTheSynchronizedAssets_FilteredBySearchAndByHealth()
        {
            await SignInAsync();
            var list = new AssetListViewModel();

            list.OnCreate(null);
            // The list fills from the sync in the background; at least three assets have to arrive
            // before filtering.
            await Eventually(() => list.Assets.Count >= 3);
            list.Commands["OnSearchInputChanged"].Execute("motor");
            var motors = list.Assets.Select(a => a.AssetName).ToList();
            // The search is cleared first so the health filter below runs on the full list.
            list.Commands["OnSearchInputChanged"].Execute(null);
            list.Commands["OnFilterItemSelected"].Execute(list.MenuItems.Single(m => m.Id == (int)MenuFilterAction.NeedsAttention));
            var needingAttention = list.Assets.Select(a => a.AssetName).ToList();
            // OnDestroy stops the list's work before the server state is read.
            list.OnDestroy();

            // Sorted by name, as the list is expected to show them.
            var assets = _cloud.State.Assets.Where(a => a.OrganizationID == 1).OrderBy(a => a.AssetName).ToList();
            Assert.Equal(assets.Where(a => a.AssetName.Contains("motor")).Select(a => a.AssetName), motors);
            // An open alarm makes an asset critical, an open alert weak.
            Assert.Equal(assets.Where(a => _cloud.State.Health(new[] { a.AssetID }).healthCode != DRAVEVIO.DataTransferObjects.Enumerations.AssetHealthStatus.Healthy).Select(a => a.AssetName), needingAttention);
            Assert.Contains("Intake pump", needingAttention);
        }

        [Fact]
        public async Task TheDashboard_MarksTheAssetAFavourite_AndDismissesAnEventOnceConfirmed()
        {
            var dashboard = await OpenDashboardAsync("asset-cooling-motor");
            // The menu is rebuilt after the dashboard has loaded; the favourite item appears only
            // then.
            await Eventually(() => dashboard.MenuItems.Any(m => m.Id == (int)MenuDashboardAction.AddFavorite));

            dashboard.Commands["MenuItemSelected"].Execute(dashboard.MenuItems.Single(m => m.Id == (int)MenuDashboardAction.AddFavorite));
            // Ok, the description and 1 for the add-event popup; the other popups keep the Cancel
            // that OpenDashboardAsync set.
            _popups.AnswerTo["ShowAddEventPopupAsync"] = new object[] { DialogResult.Ok, "Fan cover rattles", 1 };
            dashboard.Commands["AddNewEvent"].Execute(null);
            await _popups.Until("ShowMessageAndAutoHideAsync Text_AddEventSuccess");
            var added = _cloud.State.EventLogs.Single(e => e.eventDescription == "Fan cover rattles");
            // What the history card shows of the dismissed event when it gets there.
            string[] commentsInHistory = null;
            await Eventually(() => dashboard.DashboardCards.Any(c => c.Type == DashboardCardType.History));
            var history = (ObservableCollection<EventLogResponse>)dashboard.DashboardCards.Single(c => c.Type == DashboardCardType.History).DataSource;
            // Matches through EventLogIDList, because the history card can show a group of event
            // IDs as one item.
            history.CollectionChanged += (sender, e) => commentsInHistory ??= e.NewItems?.OfType<EventLogResponse>().FirstOrDefault(ev => ev.EventLogIDList?.Contains(added.eventLogID) == true)?.Comments.Select(c => c.Comment).ToArray();
            // Replaces the Cancel that OpenDashboardAsync set, so the dismiss confirmation goes
            // ahead.
            _popups.AnswerTo["ShowMessageAsync"] = new object[] { DialogResult.Ok };
            dashboard.Commands["DismissEventLog"].Execute(new EventLogCommentRequest { EventLogID = added.eventLogID, Comment = "Cover fastened" });
            await Eventually(() => commentsInHistory != null);
            dashboard.OnStop();

            var asset = _cloud.State.Assets.Single(a => a.UniqueID == "asset-cooling-motor");
            // Both changes reach the server asynchronously: the favourite shows as 1 in
            // FavouriteOf, and the event as closed.
            await Eventually(() => asset.FavouriteOf.Contains(1) && added.isClosed == true);
            Assert.Contains(added.comments, c => c.comment == "Cover fastened");
            Assert.Contains("Cover fastened", commentsInHistory);
        }

        [Fact]
        public async Task ACommentOnAGroupOfEvents_StaysAfterTheNextSync()
        {
            var dashboard = await OpenDashboardAsync("asset-cooling-motor");
            // Read again on every call, because the event card's data source can be replaced when
            // the dashboard reloads.
            IEnumerable<EventLogResponse> Events() => (IEnumerable<EventLogResponse>)dashboard.DashboardCards.Single(c => c.Type == DashboardCardType.Event).DataSource;
            // An item whose EventLogIDList has two IDs is a group of events shown as one card
            // entry.
            await Eventually(() => dashboard.DashboardCards.Any() && Events().Any(e => e.EventLogIDList?.Count == 2));
            // Cleared so the HideProgressAsync wait below matches only the comment's post.
            _popups.Calls.Clear();

            // As the event's view posts it: to the group's first event.
            dashboard.Commands["PostComment"].Execute(new EventLogCommentRequest { EventLogID = Events().Single(e => e.EventLogIDList?.Count == 2).EventLogIDList[0], Comment = "Coupling realigned" });
            await _popups.Until("HideProgressAsync");
            dashboard.OnStop();
            // A sync rewrites the local events; the comment has to survive it.
            await SynchronizeAsync();

            // Asset 1, open events only. The group is recognised again by its two IDs.
            var alerts = (await new EventRepository().FindAllAsync(e => e.AssetID == 1 && e.IsClosed == false)).Single(e => e.EventLogIDList?.Count == 2);
            Assert.Contains(alerts.Comments, c => c.Comment == "Coupling realigned");
        }

        [Fact]
        public async Task TheDashboardsHealthCard_ListsTheHealthParameters_WithTheStateOfTheirOpenEvents()
        {
            var health = new List<List<(string, AssetHealthStatus)>>();
            foreach (var uniqueId in new[] { "asset-cooling-motor", "asset-intake-pump" })
            {
                var dashboard = await OpenDashboardAsync(uniqueId);
                // Flattens the fields of every health parameter card into (name, status) pairs.
                List<(string, AssetHealthStatus)> card() => dashboard.DashboardCards.Where(c => c.Type == DashboardCardType.HealthParameter)
                    .SelectMany(c => (IEnumerable<DashboardDataField>)c.DataSource).Select(f => (f.Name, f.Status)).ToList();
                // Waits for all six cards and both health fields, since the cards fill one after
                // another.
                await Eventually(() => dashboard.DashboardCards.Count == 6 && card().Count == 2);
                health.Add(card());
                dashboard.OnStop();
            }

            // The open alerts on the motor's vibration make it weak, the open alarm on the pump's
            // temperature critical, as the asset list shows them.
            Assert.Equal(new[] { ("SkinTemp", AssetHealthStatus.Healthy), ("OverallVibration", AssetHealthStatus.Weak) }, health[0]);
            Assert.Equal(new[] { ("PumpTemperature", AssetHealthStatus.Critical), ("OverallAccelerationVelocity", AssetHealthStatus.Healthy) }, health[1]);
        }

        [Fact]
        public async Task AnAssetWhoseSensorIsOutOfReach_IsEditedWithoutItsNameplate()
        {
            var dashboard = await OpenDashboardAsync("asset-fan-motor");
            // The nameplate settings item is a sub-item of a group, which appears once the menu is
            // built.
            await Eventually(() => dashboard.MenuItems.Any(m => m.Type == MenuItemType.Group));

            dashboard.Commands["MenuItemSelected"].Execute(dashboard.MenuItems.Where(m => m.SubItems != null).SelectMany(m => m.SubItems).Single(m => m.Id == (int)MenuDashboardAction.NameplateSettings));
            await _pages.Until("GoPageAsync<IAddAssetPage>");
            dashboard.OnStop();
            var edit = new AddAssetViewModel();
            // The edit page's view model gets the parameters the dashboard navigated with.
            edit.OnCreate(_pages.ArgsOf["GoPageAsync<IAddAssetPage>"][0]);
            // The asset's plant is preselected once the plants have loaded; index 0 doesn't count
            // as a selection here.
            await Eventually(() => edit.SelectedPlantIndex > 0);
            edit.Commands["SelectPlant"].Execute(edit.PlantList[edit.SelectedPlantIndex]);
            edit.AssetName = "Ventilation fan motor, hall B";
            edit.Commands["Done"].Execute(null);
            // The edit saves even though the sensor is out of reach and the nameplate can't be
            // read from it.
            await _popups.Until("ShowMessageAndAutoHideAsync Text_EditAssetSuccess");

            // The server holds the new name.
            Assert.Equal("Ventilation fan motor, hall B", _cloud.State.Assets.Single(a => a.UniqueID == "asset-fan-motor").AssetName);
        }

        [Fact]
        public async Task SensorScan_ListsTheNearbySensorsThatNoAssetHas()
        {
            await SignInAsync();
            await SynchronizeAsync();
            var scan = new SensorScanViewModel();

            scan.OnCreate(null);
            scan.OnStart();
            // OnStart begins the scan; the five free sensors come in one by one.
            await Eventually(() => scan.NearbyDevices.Count >= 5);
            scan.OnStop();

            // Sorted, because the scan lists devices in the order they were found.
            Assert.Equal(new[] { "10004711", "A1-0A1B2C3D4E", "CM1234ABCD", "CP1234ABCD", "S5678-EFGH" }, scan.NearbyDevices.Select(d => d.Name).OrderBy(n => n));
        }

        [Fact]
        public async Task ASensorTheCloudDoesNotKnow_IsNotCommissioned()
        {
            await SignInAsync();
            var scan = new SensorScanViewModel();
            scan.OnCreate(null);
            scan.OnStart();
            await Eventually(() => scan.NearbyDevices.Any(d => d.Name == "CM1234ABCD"));

            // The server doesn't know this sensor, so pairing stops at an error before any asset
            // page opens.
            scan.Commands["PairCommand"].Execute(scan.NearbyDevices.Single(d => d.Name == "CM1234ABCD"));
            await _popups.Until("ShowMessageAsync Error_SensorNotFound");
            // After the error the scan starts again.
            await Eventually(() => scan.IsScanning);
            scan.OnStop();

            Assert.DoesNotContain(_pages.Calls, c => c.StartsWith("GoPageAsync<IAddAssetPage>", StringComparison.Ordinal));
        }

        /// <summary>
        /// The Edwin, a bearing sensor, as the SmartSensor is commissioned (the scan, the add asset
        /// page and the nameplate page).
        /// </summary>
        [Fact]
        public async Task AFreeSensorOfASecondFamily_IsCommissioned()
        {
            await SignInAsync();
            await SynchronizeAsync();
            // Answered from another task after the popup call returns, as the app waits for the
            // passkey the user types.
            _popups.AnswerLaterTo["ShowEnterPasswordPopupAsync"] = new object[] { DialogResult.Ok, "0" };
            var scan = new SensorScanViewModel();
            scan.OnCreate(null);
            scan.OnStart();
            // 10004711 is a free sensor of the second family in the scan.
            await Eventually(() => scan.NearbyDevices.Any(d => d.Name == "10004711"));

            scan.Commands["PairCommand"].Execute(scan.NearbyDevices.Single(d => d.Name == "10004711"));
            await _pages.Until("GoPageAsync<IAddAssetPage>");
            scan.OnStop();
            var add = new AddAssetViewModel();
            add.OnCreate(_pages.ArgsOf["GoPageAsync<IAddAssetPage>"][0]);
            // More than one plant means the plant list has loaded from the local database.
            await Eventually(() => add.PlantList?.Count > 1);
            add.Commands["SelectPlant"].Execute(add.PlantList.Single(p => p.Label == "Riverside pump station"));
            add.AssetName = "Conveyor head pulley bearing";
            add.Commands["Done"].Execute(null);
            await _pages.Until("GoPageAsync<IEditNameplatePage>");
            var nameplate = new EditNameplatePageViewModel();
            nameplate.OnCreate(_pages.ArgsOf["GoPageAsync<IEditNameplatePage>"][0]);
            await Eventually(() => nameplate.NameplateList != null);
            // The nameplate page's property for the bearing part number; the commissioning sends
            // it with the nameplate.
            nameplate.NameplateList.Single(n => n.PropertyType == "Bearing_PartNumber").ItemValue = "6205";
            nameplate.Commands["OnDoneButtonClicked"].Execute(null);

            var sensor = _cloud.State.Sensors.Single(s => s.SensorIdentifier == "10004711");
            // The sensor's asset ID on the server is set only when the commissioning has finished.
            await Eventually(() => sensor.AssetID != null);
            var asset = _cloud.State.FindAsset(sensor.AssetID.Value);
            // Asset type 3 in organization 1 is where the commissioning has to put this sensor's
            // asset.
            Assert.Equal(("Conveyor head pulley bearing", 3, 1), (asset.AssetName, asset.AssetTypeID, asset.OrganizationID));
            // Free again, as the seed has it, for the other tests.
            _cloud.State.Assets.Remove(asset);
            sensor.Decommission();
        }

        [Fact]
        public async Task ASmartSensorsQrCode_OffersVibrationAndFlipping_AndVibratingActivatesTheSensor()
        {
            await SignInAsync();
            // A recording proxy as the vibration service, so the test can see the calls the
            // activation makes.
            DependencyService.RegisterSingleton(Screen.Of<IVibrationService>(out var vibrator));
            var activate = new ActivateSensorViewModel();
            activate.Commands["ReadQRCode"].Execute(null);
            await _pages.Until("GoPageAsync<IBarcodeScanPage>");
            ((BarcodeScanParameters)_pages.ArgsOf["GoPageAsync<IBarcodeScanPage>"][0]).QRCode = "DRAVEVIO/S1234-ABCD";
            activate.OnStart();
            await _pages.Until("GoPageAsync<IActivationMethodSelectionPage>");
            var selection = new ActivationMethodSelectionViewModel();
            selection.OnCreate(_pages.ArgsOf["GoPageAsync<IActivationMethodSelectionPage>"][0]);
            // A SmartSensor's code offers both activation methods.
            Assert.True(selection.IsVibrationEnabled && selection.IsFlipEnabled);

            selection.Commands["SelectVibration"].Execute(null);
            selection.Commands["Done"].Execute(null);
            await _pages.Until("GoPageAsync<IVibrationActivationPage>");
            var activation = new ActivationViewModel();
            activation.OnCreate(_pages.ArgsOf["GoPageAsync<IVibrationActivationPage>"][0]);
            activation.OnStart();
            // Vibrate starts and stops the phone's vibration around the sensor's activation, the
            // two calls asserted at the end.
            activation.Commands["Vibrate"].Execute(null);
            await Eventually(() => activation.IsConnected);
            // Once the sensor is connected, the app returns to the asset list.
            await _pages.Until("ReturnPageAsync<IAssetListPage>");

            Assert.Equal(new[] { "StartVibration", "StopVibration" }, vibrator.Calls);
        }

        [Fact]
        public async Task SpareParts_CanBeSearchedFromTheStart()
        {
            await SignInAsync();
            var spareParts = new SparePartsInformationViewModel();

            spareParts.OnCreate("NM-24-000117");
            // The search bar takes input while the list is loading.
            spareParts.Commands["OnInputTextChanged"].Execute("bearing");
            // The loaded list has three parts; the same text is typed again and narrows it to the
            // two bearings asserted below.
            await Eventually(() => spareParts.SparePartsList.Count == 3);
            spareParts.Commands["OnInputTextChanged"].Execute("bearing");

            Assert.Equal(new[] { "6309-2Z/C3", "6205-2Z/C3" }, spareParts.SparePartsList.Select(p => p.PartCode));
        }

        [Fact]
        public async Task AnAlarmNotification_OpensTheAssetsDashboard_OverTheAssetList_OnceTheSplashPageHasHandedOver()
        {
            await SignInAsync();
            await SynchronizeAsync();
            // The start-up choices made; the newer app version the server offers is skipped.
            foreach (var key in new[] { "AcceptUserAgreement", "UserSawChinaLaw", "UserSawTutorial" })
            {
                _storage.PutData(key, true);
            }
            _storage.PutData("PreferredLanguage", "en");
            _storage.PutData("HostingLocation", HostingLocation.Global);
            _popups.AnswerTo["ShowMessageAsync"] = new object[] { DialogResult.Cancel };
            // Cleared so the assertion on page order sees this start only.
            _pages.Calls.Clear();

            // A fresh start of the app logic, this time with true, followed by a notification
            // request before the splash page has handed over.
            AppLogic.Current.OnConstruct(true);
            AppLogic.Current.OnCreate();
            // An alarm notification for asset 2; the app has to hold it until the asset list is
            // shown.
            NotificationUtils.RequestNotificationProcess(null, NotificationData.Build(new Dictionary<string, string>
            {
                ["type"] = ((int)NotificationType.LoadMeasurementsAlarm).ToString(), ["assetID"] = "2", ["body"] = "Intake pump: alarm"
            }));
            await _pages.Until("SetMainPage<ISplashLoadingPage>");
            // Gives the notification time to be taken in before the splash view model starts.
            await Task.Delay(500);
            new SplashLoadingViewModel().OnCreate(_pages.ArgsOf["SetMainPage<ISplashLoadingPage>"][0]);
            await _pages.Until("GoPageAsync<IAssetDashboardPage>");

            // The dashboard opens over the asset list, not instead of it.
            Assert.Equal(new[] { "SetMainPage<ISplashLoadingPage>", "GoPageAsRootAsync<IAssetListPage>", "GoPageAsync<IAssetDashboardPage>" }, _pages.Calls.Where(c => c.StartsWith("SetMainPage", StringComparison.Ordinal) || c.StartsWith("GoPage", StringComparison.Ordinal)));
            // The list is told that a notification launched it.
            Assert.True(((AssetListViewModel.Parameters)_pages.ArgsOf["GoPageAsRootAsync<IAssetListPage>"][0]).IsLaunchedByNotification);
            // Asset 2 is the intake pump.
            Assert.Equal("Intake pump", ((AssetDashboardParameters)_pages.ArgsOf["GoPageAsync<IAssetDashboardPage>"][0]).Asset.AssetName);
        }

        [Fact]
        public async Task Feedback_ReachesTheServerWithItsMessage()
        {
            await SignInAsync();
            var help = new HelpViewModel { FeedbackMessage = "The scan finds no sensor." };

            // Sends the feedback text with the app log; the server's AppLogs must hold it.
            help.Commands["Send"].Execute(null);
            await _popups.Until("ShowMessageAndAutoHideAsync Feedback_Success");

            Assert.Contains(_cloud.State.AppLogs, l => l.feedbackMessage == "The scan finds no sensor.");
        }

        [Fact]
        public async Task TheTrendData_ShowsBothSeriesOfThePeriodChosen_InTheUsersUnits()
        {
            // The user's units are replaced before sign-in: group 4 (temperature) in °F, group 2
            // (vibration) in mm/s.
            var units = _cloud.State.Users.Single(u => u.UserName == CloudFixture.UserName).Profile.userMeasurementUnits;
            units.Clear();
            units.Add(new UserMeasurementUnitResponseDTO { measurementUnitGroupID = 4, measurementUnitStandard = DTOUnitStandard.Imperial, measurementUnitSymbol = "°F" });
            units.Add(new UserMeasurementUnitResponseDTO { measurementUnitGroupID = 2, measurementUnitStandard = DTOUnitStandard.Metric, measurementUnitSymbol = "mm/s" });
            var dashboard = await OpenDashboardAsync("asset-cooling-motor");
            await Eventually(() => dashboard.MenuItems.Any());

            dashboard.Commands["ShowTrendData"].Execute(null);
            await _pages.Until("GoPageAsync<ITrendDataPage>");
            dashboard.OnStop();
            var trend = new TrendDataViewModel();
            trend.OnCreate(_pages.ArgsOf["GoPageAsync<ITrendDataPage>"][0]);
            // The trend page loads a default period first; the new period is chosen only after
            // that.
            await Eventually(() => trend.HistoricalDataFirst != null);
            trend.Commands["UpdateTrendPeriod"].Execute(new TimePeriod { StartDate = new DateTime(2026, 11, 30), EndDate = new DateTime(2026, 12, 3) });

            // The seed holds two points for each series in the chosen period.
            await Eventually(() => trend.HistoricalDataFirst.Count == 2 && trend.HistoricalDataSecond.Count == 2);
            Assert.Equal(new DateTime(2026, 12, 2, 8, 0, 0), trend.HistoricalDataSecond.Last().CreatedOn.ToUniversalTime());
            // In the user's units, °F and mm/s; the seed holds 41.5 and 43.0 °C.
            Assert.Equal(("°F", "mm/s"), (trend.SelectedUnitSecond, trend.SelectedUnitFirst));
            // Worked through: 41.5 °C × 9/5 + 32 = 106.7 °F and 43.0 °C × 9/5 + 32 = 109.4 °F. The
            // vibration values stay in mm/s.
            Assert.Equal(new[] { 106.7, 109.4, 4.8, 5.6 }, trend.HistoricalDataSecond.Concat(trend.HistoricalDataFirst).Select(p => p.Value));
        }

        [Fact]
        public async Task TheTrendData_OfASensorWithoutSubscription_IsRefused()
        {
            var dashboard = await OpenDashboardAsync("asset-fan-motor");
            await Eventually(() => dashboard.MenuItems.Any());

            dashboard.Commands["ShowTrendData"].Execute(null);
            await _pages.Until("GoPageAsync<ITrendDataPage>");
            dashboard.OnStop();
            // The view model is created as the page would be; the refusal comes from OnCreate.
            new TrendDataViewModel().OnCreate(_pages.ArgsOf["GoPageAsync<ITrendDataPage>"][0]);

            // The subscription check refuses the trend page, shows this message and goes back.
            await _popups.Until("ShowMessageAsync Title_TrendData Text_InvalidSubscription");
            await _pages.Until("GoBackAsync");
        }

        [Fact]
        public async Task TheDashboardMenus_OfferWhatTheSensorsFirmwareHas()
        {
            var motor = await OpenDashboardAsync("asset-cooling-motor");
            await Eventually(() => motor.MenuItems.Any());
            motor.OnStop();
            var pump = await OpenDashboardAsync("asset-intake-pump");
            await Eventually(() => pump.MenuItems.Any());
            pump.OnStop();

            // Assert.Subset takes the superset first, so every action listed here has to be among
            // the visible menu items.
            Assert.Subset(Offered(motor), new HashSet<MenuDashboardAction> { MenuDashboardAction.RetrieveRawData, MenuDashboardAction.ActivatePowerSaving,
                MenuDashboardAction.SetMeasurementInterval, MenuDashboardAction.SetMeasuredCurrent, MenuDashboardAction.CalibrateSpeedDirection });
            Assert.Subset(Offered(pump), new HashSet<MenuDashboardAction> { MenuDashboardAction.SetMasterSlaveSync, MenuDashboardAction.SetMeasurementInterval });
        }

        [Fact]
        public async Task ASubscription_IsActivatedByAnUnusedCode_OnceOnly()
        {
            var pump = await OpenDashboardAsync("asset-intake-pump");
            await Eventually(() => pump.MenuItems.Any());
            // An activation code that no sensor uses yet in the seed.
            var code = _cloud.State.ActivationCodes.First(c => c.UsedFor == null).Code;
            Assert.Contains(MenuDashboardAction.ActivateSubscription, Offered(pump));

            Choose(pump, MenuDashboardAction.ActivateSubscription);
            await _pages.Until("GoPageAsync<IBarcodeScanPage>");
            ((BarcodeScanParameters)_pages.ArgsOf["GoPageAsync<IBarcodeScanPage>"][0]).QRCode = code;
            pump.OnStart();
            await _popups.Until("ShowMessageAndAutoHideAsync Success_ActivateSubscription");
            pump.OnStop();
            // The same code for another sensor is refused, because it has been used once already.
            await new ActivateSubscriptionUseCase(_cloud.Invoker, DependencyService.Get<IPopupManager>(), DependencyService.Get<ILocalization>())
                .ExecuteAsync(new ActivateSubscriptionUseCase.Parameters { ActivationCode = code, SensorDetail = new SensorDetailsResponse { SensorIdentifier = "S5678-EFGH" } });

            // The pump's sensor got the Full level, and the code is marked as used for it.
            Assert.Equal(("Full", "P1234-ABCD"), (_cloud.State.Sensors.Single(s => s.SensorIdentifier == "P1234-ABCD").Subscription.subscriptionLevel.name, _cloud.State.ActivationCodes.Single(c => c.Code == code).UsedFor));
            Assert.Contains("ShowMessageAsync Text_InvalidSubscription", _popups.Calls);
        }

        [Fact]
        public async Task ASensorOutOfReach_IsReplacedByANearbyOne()
        {
            var fan = await OpenDashboardAsync("asset-fan-motor");
            await Eventually(() => fan.MenuItems.Any());
            // Drops the Cancel that OpenDashboardAsync set, so the replacement's confirmations are
            // answered Ok.
            _popups.AnswerTo.Clear();
            _popups.AnswerLaterTo["ShowEnterPasswordPopupAsync"] = new object[] { DialogResult.Ok, "0" };

            Choose(fan, MenuDashboardAction.ReplaceSensor);
            await _pages.Until("GoPageAsync<ISensorScanPage>");
            fan.OnStop();
            var scan = new SensorScanViewModel();
            // The scan opens with the dashboard's parameters, which put it in replace mode for the
            // fan's sensor.
            scan.OnCreate(_pages.ArgsOf["GoPageAsync<ISensorScanPage>"][0]);
            scan.OnStart();
            await Eventually(() => scan.NearbyDevices.Any(d => d.Name == "S5678-EFGH"));
            scan.Commands["PairCommand"].Execute(scan.NearbyDevices.Single(d => d.Name == "S5678-EFGH"));
            await _popups.Until("ShowMessageAndAutoHideAsync Text_ReplaceSensorSuccess");
            scan.OnStop();

            var (replacing, replaced) = (_cloud.State.Sensors.Single(s => s.SensorIdentifier == "S5678-EFGH"), _cloud.State.Sensors.Single(s => s.SensorIdentifier == "S2468-ACEG"));
            // The new sensor is on asset 3 and the old one on none.
            Assert.Equal((3, null), (replacing.AssetID, replaced.AssetID));
            // As the seed has them, for the other tests.
            (replacing.AssetID, replaced.AssetID) = (null, 3);
        }

        [Fact]
        public async Task SyncSpeed_OnThePump_TakesTheMotorsSmartSensorAsItsMaster()
        {
            var pump = await OpenDashboardAsync("asset-intake-pump");
            // The menu's sync speed item needs the pump's own sensor in range.
            await Eventually(() => pump.MenuItems.Any() && pump.SelectedAsset.SensorRange != SensorRange.OutOfRange);
            // The motor's sensor asks its passkey when the AID the app holds is one it no longer has.
            _popups.AnswerLaterTo["ShowEnterPasswordPopupAsync"] = new object[] { DialogResult.Ok, "0" };

            Choose(pump, MenuDashboardAction.SetMasterSlaveSync);
            await _pages.Until("GoPageAsync<ISensorScanPage>");
            pump.OnStop();
            // Kept so the test can check later that the scan marked the sensor data as changed.
            var parameters = (ScanSensorParameters)_pages.ArgsOf["GoPageAsync<ISensorScanPage>"][0];
            var scan = new SensorScanViewModel();
            scan.OnCreate(parameters);
            scan.OnStart();
            await Eventually(() => scan.NearbyDevices.Any(d => d.Name == "S1234-ABCD"));
            // The SmartSensors of the organization's assets only: not the drive, nor the pump's own.
            Assert.All(scan.NearbyDevices.ToList(), d => Assert.Equal(SensorType.SmartSensor, d.SensorTypeKey.SensorType));
            scan.Commands["PairCommand"].Execute(scan.NearbyDevices.Single(d => d.Name == "S1234-ABCD"));
            await _popups.Until("ShowMessageAndAutoHideAsync Text_SyncSpeedSuccess");
            await _pages.Until("GoBackAsync");
            scan.OnStop();
            // The features are posted by the next sync.
            await SynchronizeAsync();

            // Reads a feature's value from the server as text; null if the sensor doesn't have the
            // feature.
            string Feature(string sensor, string key) => _cloud.State.Sensors.Single(s => s.SensorIdentifier == sensor)
                .Features.SingleOrDefault(f => f.featureKey == key)?.featureValue?.ToString();
            try
            {
                Assert.True(parameters.IsSensorDataChanged);
                Assert.Equal("true", Feature("S1234-ABCD", "EnableSpeedSync"), ignoreCase: true);
                // The pump's sensor records the master motor sensor's address and its identifier.
                Assert.Equal(("7E:35:0E:48:53:A0", "S1234-ABCD"), (Feature("P1234-ABCD", "MasterMotorMAC"), Feature("P1234-ABCD", "MasterMotorSensorIdentifier")));
            }
            finally
            {
                // As the seed has them, for the other tests.
                _cloud.State.Sensors.Single(s => s.SensorIdentifier == "S1234-ABCD").Features.RemoveAll(f => f.featureKey == "EnableSpeedSync");
                _cloud.State.Sensors.Single(s => s.SensorIdentifier == "P1234-ABCD").Features.RemoveAll(f => f.featureKey.StartsWith("MasterMotor", StringComparison.Ordinal));
            }
        }

        [Fact]
        public async Task AnAssetInNoGroup_IsTransferredToAUser()
        {
            await SignInAsync();
            await SynchronizeAsync();
            var transfer = new TransferAssetViewModel();

            // The drive is in no asset group, which is what enables transfer to a user.
            transfer.OnCreate(new TransferAssetParameters { Asset = await new AssetRepository().FindAsync(a => a.UniqueID == "asset-intake-drive") });
            Assert.True(transfer.IsUserTransferEnabled);
            transfer.TransferToUser = true;
            transfer.UserEmail = "mia@example.com";
            transfer.Commands["TransferCommand"].Execute(null);

            // The responsible ID on the server becomes 3, the recipient's user ID in the seed.
            await Eventually(() => _cloud.State.Assets.Single(a => a.UniqueID == "asset-intake-drive").AssetResponsibleID == 3);
        }

        /// <summary>
        /// The drive, in no group, goes to a user of another organization (and leaves the list) or
        /// to the group Hall A, from the transfer page the list's own asset reaches; the list's
        /// group filter then has each group once, with its new count. Five times, as the list's
        /// rebuilds race only now and then.
        /// </summary>
        [Theory]
        [InlineData("robin@example.com", new[] { "MenuItem_AllAssets 3", "MenuItem_MyAssets 0", "Cooling circuit 1", "Hall A 2" })]
        [InlineData("Hall A", new[] { "MenuItem_AllAssets 4", "MenuItem_MyAssets 0", "Cooling circuit 1", "Hall A 3" })]
        public async Task ATransfer_LeavesEachGroupOnceInTheAssetListsFilter_WithItsCount(string to, string[] groups)
        {
            var drive = _cloud.State.Assets.Single(a => a.UniqueID == "asset-intake-drive");
            // The drive's server fields as seeded, restored after every run and in the finally
            // block.
            var seed = (drive.OrganizationID, drive.PlantID, drive.AssetGroupID, drive.AssetResponsibleID);
            await SignInAsync();
            await SynchronizeAsync();
            // Opened as from a notification, the list is built from the local database without a
            // sync of its own.
            var list = new AssetListViewModel();
            // Launched as from a notification, the list doesn't sync on its own; only the test's
            // syncs change its data.
            list.OnCreate(new AssetListViewModel.Parameters { IsLaunchedByNotification = true });
            try
            {
                // Five runs, because the race between the list's rebuilds shows only now and then.
                for (var run = 0; run < 5; run++)
                {
                    // Worked through the starting state: four assets in all, the drive as the only
                    // one of the signed-in user's, one in Cooling circuit, two in Hall A. After a
                    // transfer to a user the counts are 3 and 0. After a transfer to Hall A they
                    // are 4, 0 and Hall A 3.
                    await Eventually(() => Groups(list).SequenceEqual(new[] { "MenuItem_AllAssets 4", "MenuItem_MyAssets 1", "Cooling circuit 1", "Hall A 2" }));
                    // Cleared so the success message wait matches this run's transfer.
                    _popups.Calls.Clear();
                    var transfer = new TransferAssetViewModel();
                    // The drive object is taken from the list's own assets, as the transfer page
                    // reached from the list gets it.
                    transfer.OnCreate(new TransferAssetParameters { Asset = list.Assets.Single(a => a.UniqueID == "asset-intake-drive") });
                    await Eventually(() => transfer.AssetGroups != null);
                    // An '@' makes the target a user; otherwise the target is the group of that
                    // name.
                    transfer.TransferToUser = to.Contains('@');
                    transfer.UserEmail = to;
                    // Null when the target is a user, since no group carries an e-mail as its
                    // name.
                    transfer.SelectedAssetGroup = transfer.AssetGroups.SingleOrDefault(g => g.AssetGroupName == to);
                    transfer.Commands["TransferCommand"].Execute(null);
                    await _popups.Until("ShowMessageAndAutoHideAsync SUCCESSTEXT_ASSETTRASFERTOUSER");

                    // The list's rebuilds read the groups before this read, as the database takes
                    // its calls one at a time in turn; they end at once after it.
                    await new AssetGroupRepository().FindAllAsync(g => g.OrganizationID == 1);
                    // Time for the rebuilds to finish after their reads.
                    await Task.Delay(200);
                    Assert.Equal(groups, Groups(list));
                    (drive.OrganizationID, drive.PlantID, drive.AssetGroupID, drive.AssetResponsibleID) = seed;
                    await SynchronizeAsync();
                }
            }
            finally
            {
                list.OnDestroy();
                // As the seed has it, for the other tests, on the server and on the phone.
                (drive.OrganizationID, drive.PlantID, drive.AssetGroupID, drive.AssetResponsibleID) = seed;
                // Leaves both the server and the local database as the seed has them.
                await SynchronizeAsync();
            }
        }

        [Fact]
        public async Task AManagedUser_IsOfferedProductInfoAndSpareParts()
        {
            // Signs in as a second seeded user, whose account is managed.
            var motor = await OpenDashboardAsync("asset-cooling-motor", "mia@example.com", "mia12345");
            await Eventually(() => motor.MenuItems.Any());
            motor.OnStop();
            var menu = new NavigationViewModel();

            // The navigation menu enables product info once it knows the user is managed.
            await Eventually(() => menu.IsQueryProductInformationEnabled);
            Assert.Contains(MenuDashboardAction.SpareParts, Offered(motor));
        }

        [Fact]
        public async Task TheMotorsInformationAndRegreasingPages_ListItsPropertiesAndTheBearingsToChooseFrom()
        {
            var motor = await OpenDashboardAsync("asset-cooling-motor");
            await Eventually(() => motor.MenuItems.Any());
            var pages = new List<EditNameplatePageViewModel>();

            foreach (var action in new[] { MenuDashboardAction.EditInformation, MenuDashboardAction.RegreasingAdvice })
            {
                // Cleared so each Until waits for this action's navigation, not the previous
                // one's.
                _pages.Calls.Clear();
                Choose(motor, action);
                await _pages.Until("GoPageAsync<IEditNameplatePage>");
                pages.Add(new EditNameplatePageViewModel());
                // Each page's view model gets the parameters that its own menu choice navigated
                // with.
                pages.Last().OnCreate(_pages.ArgsOf["GoPageAsync<IEditNameplatePage>"][0]);
                await Eventually(() => pages.Last().NameplateList != null);
            }
            motor.OnStop();

            Assert.Equal(new[] { "ShaftRotationType", "Nameplate_DSBearing", "Nameplate_NDSBearing" }, pages[0].NameplateList.Select(p => p.PropertyType));
            Assert.Equal(new[] { "Nameplate_DSBearing", "Nameplate_NDSBearing", "Greasing_RatedTemp" }, pages[1].NameplateList.Select(p => p.PropertyType));
            // Both bearing sizes are offered as choices for the first bearing.
            Assert.Equal(new[] { "6205", "6309" }, pages[1].NameplateList[0].ItemList.Select(i => i.Label));
        }

        [Fact]
        public async Task TheMotorsFirmwareUpdate_IsOffered_AndRunsToTheEnd()
        {
            // Removing the postpone time lets the dashboard offer the update again.
            _storage.Remove("UserFirmwareUpdatePostponeTimestamp");
            var dashboard = await OpenDashboardAsync("asset-cooling-motor");
            await _popups.Until("ShowMessageAsync Title_FirmwareUpdateAvailable");
            // The update item is only used with the sensor in range.
            await Eventually(() => dashboard.MenuItems.Any() && dashboard.SelectedAsset.SensorRange != SensorRange.OutOfRange);
            // Drops the Cancel answers, so the update's own popups are answered by
            // UpdateFirmwareAsync.
            _popups.AnswerTo.Clear();
            // The sensor restarts into its new firmware and asks its passkey again.
            _popups.AnswerLaterTo["ShowEnterPasswordPopupAsync"] = new object[] { DialogResult.Ok, "0" };

            dashboard.Commands["MenuItemSelected"].Execute(dashboard.MenuItems.Single(m => m.Id == (int)MenuDashboardAction.UpdateFirmware && m.IsVisible));
            await _pages.Until("GoPageAsync<IFirmwareUpdatePage>");
            dashboard.OnStop();
            var parameters = (FirmwareUpdateViewModel.Parameters)_pages.ArgsOf["GoPageAsync<IFirmwareUpdatePage>"][0];
            // The page's progress has to reach 100 percent.
            Assert.Equal(100, await UpdateFirmwareAsync(parameters));
            Assert.Equal("9.1", _cloud.State.Sensors.Single(s => s.SensorIdentifier == "S1234-ABCD").FirmwareVersion);
            // The page closes: the sensor is up to date, so the dashboard no longer offers an update.
            ((Action)_pages.ArgsOf["GoPageAsync<IFirmwareUpdatePage>"][1])();
            Assert.DoesNotContain(MenuDashboardAction.UpdateFirmware, Offered(dashboard));

            // Back to 9.0, which the other tests' sensor runs; the update checks first that the
            // sensor runs 9.1 now.
            parameters.Asset.FirmwareVersion = "9.1";
            parameters.Asset.FirmwareUpdate = new FirmwareUpdateResponse { UpdateAvailable = true, UpdateFirmwareID = 10, UpdateFirmwareVersion = "9.0" };
            // The 9.0 image is downloaded before the page runs, as the dashboard does before
            // offering an update.
            await new DownloadFirmwareUseCase(_cloud.Invoker).ExecuteAsync(new DownloadFirmwareUseCase.Parameters { Assets = new[] { parameters.Asset } });
            await UpdateFirmwareAsync(parameters);
            Assert.Equal("9.0", _cloud.State.Sensors.Single(s => s.SensorIdentifier == "S1234-ABCD").FirmwareVersion);
        }

        [Fact]
        public async Task AnAddedPlant_ReachesTheServer_AndOnlyPlantsWithAPositionAreOnTheMap()
        {
            await SignInAsync();
            var parameters = new AddPlantParameters();
            var addPlant = new AddPlantViewModel();
            addPlant.OnCreate(parameters);
            await Eventually(() => addPlant.Industries != null);
            // The Water industry is stored on the server as IndustryTypeID 3.
            addPlant.Commands["SelectIndustry"].Execute(addPlant.Industries.Single(i => i.Label == "Water"));
            addPlant.Plant.Organization = "Quay pumps";
            addPlant.Plant.Address = "Kajen 2";
            addPlant.Plant.City = "Västerås";
            addPlant.Plant.Country = "Sweden";
            addPlant.Plant.ZipCode = "72130";
            addPlant.Commands["Done"].Execute(null);
            // The page goes back once the plant is saved; AddedPlantUniqueId is set by then.
            await _pages.Until("GoBackAsync");
            // Another app has stored the plant's latitude alone.
            _cloud.State.Plants.Single(p => p.UniqueID == parameters.AddedPlantUniqueId).LocationLatitude = "59.6099";

            var map = new PlantLocationViewModel();
            map.OnCreate(null);
            await Eventually(() => map.PlantList != null);

            var added = _cloud.State.Plants.Single(p => p.UniqueID == parameters.AddedPlantUniqueId);
            Assert.Equal(("Quay pumps", 3, "72130"), (added.PlantName, added.IndustryTypeID, added.PinNumber));
            // Only the plant with a full position is on the map.
            Assert.Equal(new[] { "Riverside pump station" }, map.PlantList.Select(p => p.PlantName));

            // An asset deleted on another page, then another change there: the map loads the assets again.
            await SynchronizeAsync();
            var repository = new AssetRepository();
            var asset = await repository.FindAsync(a => a.UniqueID == "asset-fan-motor");
            // The delete followed by a put acts as an asset deleted and then changed again on
            // another page.
            await repository.DeleteAsync(asset);
            await repository.PutAsync(asset);
            _popups.Calls.Clear();
            // OnStart after these changes reloads the assets, which ends with HideProgressAsync.
            map.OnStart();
            await _popups.Until("HideProgressAsync");
            map.OnDestroy();
        }

        [Fact]
        public async Task TheProductInfo_OfAScannedSerialNumber_IsListed()
        {
            await SignInAsync();
            new NavigationViewModel().Commands["QueryProductInfo"].Execute(null);
            await _pages.Until("GoPageAsync<IBarcodeScanPage>");

            ((BarcodeScanParameters)_pages.ArgsOf["GoPageAsync<IBarcodeScanPage>"][0]).ScanEndAction("MA=7&SN=NM-24-000117");
            var productInfo = new ProductInfoViewModel();
            productInfo.OnCreate(_pages.ArgsOf["GoPageAsync<IProductInfoPage>"][0]);

            await Eventually(() => productInfo.AssetProperties != null);
            // The properties the server holds for this serial number, in the page's order.
            Assert.Equal(new[] { "NM-160MLA-4", "2024-02-19", "Northwind Motors" }, productInfo.AssetProperties.Select(p => p.Value));
        }

        [Fact]
        public async Task AnAidThePumpGave_ServesTheNextStart_WithoutAskingThePasskey()
        {
            var dashboard = await OpenDashboardAsync("asset-intake-pump");
            // A passkey other than the default, so that only a stored AID can open the next
            // connection without asking.
            await ChangePasskeyAsync(dashboard, "0000", "1234");
            try
            {
                await LoadAsync(dashboard);
                dashboard.OnStop();
                // Left unanswered, so any passkey prompt on the second start would block the load.
                _popups.AnswerTo["ShowEnterPasswordPopupAsync"] = null;
                _pages.Calls.Clear();
                dashboard = await OpenDashboardAsync("asset-intake-pump");
                await LoadAsync(dashboard);

                // The second load used the AID from the first, so no passkey popup was shown.
                Assert.DoesNotContain("ShowEnterPasswordPopupAsync", _popups.Calls);
                // The AID the app holds matches the one the sensor reported to the server.
                Assert.Equal(dashboard.SelectedAsset.AuthenticationID, _cloud.State.Sensors.Single(s => s.SensorIdentifier == "P1234-ABCD").Properties.Single(p => p.propertyKey == "AuthenticationID").propertyValue);
            }
            finally
            {
                dashboard.OnStop();
                // Back to the default passkey for the other tests, even when an assertion fails.
                await ChangePasskeyAsync(dashboard, "1234", "0000");
            }
        }

        [Fact]
        public async Task MeasuredCurrent_IsWrittenAndReadBack_WithTheSensorInRangeAndItsAidKept()
        {
            var dashboard = await OpenDashboardAsync("asset-cooling-motor");
            await ChangePasskeyAsync(dashboard, "0000", "1234");
            // Both popups stay open: the test fills in the current itself, and no passkey prompt
            // may go through.
            _popups.AnswerTo["ShowSensorCalibratedDataPopupAsync"] = null;
            _popups.AnswerTo["ShowEnterPasswordPopupAsync"] = null;
            try
            {
                await SelectAsync(dashboard, MenuDashboardAction.SetMeasuredCurrent);
                await _popups.Until("ShowSensorCalibratedDataPopupAsync");
                ((SensorCalibratedData)_popups.ArgsOf["ShowSensorCalibratedDataPopupAsync"][0]).MeasuredCurrent = 31.5f;
                ((DialogClosedEventHandler)_popups.ArgsOf["ShowSensorCalibratedDataPopupAsync"][1])(DialogResult.Ok);
                await _popups.Until("ShowMessageAndAutoHideAsync Text_WriteMeasuredCurrentSuccess");
                _popups.Calls.Clear();
                // The menu item again, to read the value back from the sensor.
                dashboard.Commands["MenuItemSelected"].Execute(new MenuItemModel("", (int)MenuDashboardAction.SetMeasuredCurrent));
                // The next Show call is the popup with the read value, or a message if the read
                // fails.
                await Eventually(() => _popups.Calls.Any(c => c.StartsWith("Show", StringComparison.Ordinal)));

                Assert.Equal("ShowSensorCalibratedDataPopupAsync", _popups.Calls.Last(c => c.StartsWith("Show", StringComparison.Ordinal)));
                Assert.Equal(31.5f, ((SensorCalibratedData)_popups.ArgsOf["ShowSensorCalibratedDataPopupAsync"][0]).MeasuredCurrent);
                ((DialogClosedEventHandler)_popups.ArgsOf["ShowSensorCalibratedDataPopupAsync"][1])(DialogResult.Cancel);
                // The same on a phone whose language writes a decimal comma.
                var culture = CultureInfo.CurrentCulture;
                // The same read value under a culture that writes a decimal comma must still be
                // 31.5.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    Assert.Equal(31.5f, ((SensorCalibratedData)_popups.ArgsOf["ShowSensorCalibratedDataPopupAsync"][0]).MeasuredCurrent);
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                }
            }
            finally
            {
                dashboard.OnStop();
                await ChangePasskeyAsync(dashboard, "1234", "0000");
            }
        }

        [Fact]
        public async Task Disconnect_EndsALoadThatWaitsForThePasskey()
        {
            var dashboard = await OpenDashboardAsync("asset-cooling-motor");
            // An AID the sensor doesn't know: the load asks for the passkey.
            dashboard.SelectedAsset.AuthenticationID = Convert.ToBase64String(Enumerable.Repeat((byte)7, 16).ToArray());
            _popups.AnswerTo["ShowEnterPasswordPopupAsync"] = null;
            await SelectAsync(dashboard, MenuDashboardAction.LoadMeasurements);
            await _popups.Until("ShowEnterPasswordPopupAsync");

            // Disconnect while the load is waiting at the passkey popup.
            dashboard.Commands["MenuItemSelected"].Execute(new MenuItemModel("", (int)MenuDashboardAction.Disconnect));
            dashboard.OnStop();

            // The load has ended: the asset no longer communicates and the use case no longer
            // runs.
            Assert.False(dashboard.SelectedAsset.IsCommunicating);
            Assert.False(LoadMeasurementsUseCase.IsExecuting());
        }

        [Fact]
        public async Task ASensorThatLeavesAfterALoad_IsShownOutOfRange_AndTheNextLoadIsRefused()
        {
            var dashboard = await OpenDashboardAsync("asset-intake-pump");
            try
            {
                // A successful load first, so the sensor is known to be in range before it leaves.
                await LoadAsync(dashboard);
                // The advertised name has no dash, unlike the sensor identifier.
                SetAdvertising("P1234ABCD", false);

                // The SDK drops a device 30 s after its last advertisement, checking every 5 s.
                await Task.Delay(TimeSpan.FromSeconds(10));
                await Eventually(() => dashboard.SelectedAsset.SensorRange == SensorRange.OutOfRange);
                _popups.Calls.Clear();
                dashboard.Commands["MenuItemSelected"].Execute(new MenuItemModel("", (int)MenuDashboardAction.LoadMeasurements));

                // A load while out of range is refused with a range error.
                await _popups.Until("ShowMessageAsync Text_RangeError");
            }
            finally
            {
                // Advertising again whether the test passed or not, so the pump is in range for
                // the other tests.
                SetAdvertising("P1234ABCD", true);
                dashboard.OnStop();
            }
        }

        [Fact]
        public void About_ShowsTheServer_AndTheLicenceAgreement()
        {
            var about = new AboutViewModel();

            about.Commands["ViewLicenseAgreement"].Execute(null);

            // The page shows the API URL the app is configured with.
            Assert.Equal(Configuration.ApiUrl, about.BackendURL);
            Assert.Contains("ShowUserAgreementAsync", _popups.Calls);
        }

        /// <summary>
        /// Runs the firmware update page to its end, answering its retry popups with Abort; gives
        /// the highest progress the page showed.
        /// </summary>
        private async Task<double> UpdateFirmwareAsync(FirmwareUpdateViewModel.Parameters parameters)
        {
            // The phone has just read the sensor, with its passkey: there are no measurements to
            // upload.
            parameters.Asset.AuthenticationPassKey = "0";
            // A fresh measurement time means there is nothing to upload before the update starts.
            parameters.Asset.LastMeasurementTimeStamp = DateTime.UtcNow;
            _popups.Calls.Clear();
            // Cancel answers every message popup, the update's retry prompts included.
            _popups.AnswerTo["ShowMessageAsync"] = new object[] { DialogResult.Cancel };
            var update = new FirmwareUpdateViewModel();
            var progress = 0.0;
            // Keeps the highest progress seen at any property change, since the page can set it
            // back after the end.
            update.PropertyChanged += (_, e) => progress = Math.Max(progress, update.UpdateProgressPercentage);
            update.OnCreate(parameters);
            // The prefix matches the update's end message, success or failure; the next line
            // requires success.
            await _popups.Until("ShowMessageAsync FirmwareUpdate_");
            Assert.Contains("ShowMessageAsync FirmwareUpdate_SuccessTitle FirmwareUpdate_Success Button_OK", _popups.Calls);
            return progress;
        }

        /// <summary>
        /// Takes a simulated sensor out of range (it neither advertises nor connects) or back; the
        /// stand-in has no switch for it, so its device list is reached by reflection.
        /// </summary>
        private static void SetAdvertising(string advertisedName, bool advertising)
        {
            var ble = Plugin.BLE.CrossBluetoothLE.Current;
            // The BLE implementation's private device list; the simulated devices keep their
            // advertising state there.
            var devices = (IEnumerable<object>)ble.GetType().GetField("_devices", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ble);
            // Single throws if no device, or more than one, has the name.
            var device = devices.Single(d => ((Plugin.BLE.Abstractions.Contracts.IDevice)d).Name == advertisedName);
            device.GetType().GetProperty("IsAdvertising").SetValue(device, advertising);
        }

        private static List<string> Groups(AssetListViewModel list)
        {
            // Each group as "title count", for example "Hall A 2".
            return list.AssetGroups.Select(g => $"{g.Title} {g.Description}").ToList();
        }

        private static HashSet<MenuDashboardAction> Offered(AssetDashboardViewModel dashboard)
        {
            // Only visible items count as offered, top level and sub-items alike.
            return MenuItems(dashboard).Where(m => m.IsVisible).Select(m => (MenuDashboardAction)m.Id).ToHashSet();
        }

        private static IEnumerable<IMenuItemModel> MenuItems(AssetDashboardViewModel dashboard)
        {
            // Goes one level deep: top-level items, then the sub-items of the items that have
            // them.
            return dashboard.MenuItems.Cast<IMenuItemModel>().Concat(dashboard.MenuItems.Where(m => m.SubItems != null).SelectMany(m => m.SubItems));
        }

        private void Choose(AssetDashboardViewModel dashboard, MenuDashboardAction action)
        {
            // First takes a top-level item before a sub-item with the same ID.
            dashboard.Commands["MenuItemSelected"].Execute(MenuItems(dashboard).First(m => m.Id == (int)action));
        }

        /// <summary>
        /// Signs in, brings the assets into the local database as the asset list does, and opens
        /// an asset's dashboard; its firmware prompt is put off.
        /// </summary>
        private async Task<AssetDashboardViewModel> OpenDashboardAsync(string uniqueId, string userName = CloudFixture.UserName, string password = CloudFixture.Password)
        {
            // Each call signs in again; the login and the sync also run when a test opens a second
            // dashboard.
            await SignInAsync(userName, password);
            await SynchronizeAsync();
            var dashboard = new AssetDashboardViewModel();
            // Cancel on every message popup puts off the firmware prompt the dashboard shows. It
            // stays in place for the rest of the test unless the test clears it.
            _popups.AnswerTo["ShowMessageAsync"] = new object[] { DialogResult.Cancel };
            // The asset is read from the local database the sync has just filled; a null here
            // means the sync didn't bring it.
            dashboard.OnCreate(new AssetDashboardParameters(await new AssetRepository().FindAsync(a => a.UniqueID == uniqueId)));
            dashboard.OnStart();
            return dashboard;
        }

        /// <summary>
        /// Picks a dashboard menu item once the dashboard's scan has found the sensor.
        /// </summary>
        private static async Task SelectAsync(AssetDashboardViewModel dashboard, MenuDashboardAction action)
        {
            // The dashboard's scan has to find the sensor before any sensor action from the menu.
            await Eventually(() => dashboard.SelectedAsset.SensorRange != SensorRange.OutOfRange);
            // A menu item built with only the action's ID.
            dashboard.Commands["MenuItemSelected"].Execute(new MenuItemModel("", (int)action));
        }

        /// <summary>
        /// Loads the measurements from the dashboard's menu and waits for the message at the end.
        /// </summary>
        private async Task LoadAsync(AssetDashboardViewModel dashboard)
        {
            // Cleared so the wait below matches this load's final message only.
            _popups.Calls.Clear();
            await SelectAsync(dashboard, MenuDashboardAction.LoadMeasurements);
            // The prefix matches the load's final messages, whichever result it has.
            await _popups.Until("ShowMessageAsync Text_Measurement");
        }

        /// <summary>
        /// Changes the sensor's passkey as the dashboard's menu does, the user typing the old and
        /// the new one.
        /// </summary>
        private async Task ChangePasskeyAsync(AssetDashboardViewModel dashboard, string old, string passkey)
        {
            await Eventually(() => dashboard.SelectedAsset.SensorRange != SensorRange.OutOfRange);
            // The change password popup takes Ok, the old and the new passkey.
            _popups.AnswerTo["ShowChangePasswordPopupAsync"] = new object[] { DialogResult.Ok, old, passkey };
            // Built with the app's own invoker from the container, not the fixture's.
            await new ChangePasswordUseCase(DependencyManager.Resolve<IApiInvoker>(), DependencyManager.Resolve<ILocalization>())
                .ExecuteAsync(new ChangePasswordUseCase.Parameter { Asset = dashboard.SelectedAsset }, Screen.Of<ChangePasswordUseCase.ICallback>(out var changed));
            await changed.Until("OnChangePasswordSuccess");
        }

        /// <summary>
        /// Brings the organization's assets and events into the local database, as the asset list
        /// does, or waits for the run in progress.
        /// </summary>
        private static async Task SynchronizeAsync()
        {
            var engine = DependencyManager.Resolve<ISyncEngine>();
            // A new recording callback for each run, so the wait only sees this run's finish.
            engine.SetSyncEngineCallback(Screen.Of<ISyncEngineCallback>(out var sync));
            // If a run is already going, this one waits for it; the finish call still arrives.
            await engine.StartAsync();
            await sync.Until("OnSyncProcessFinish");
        }

        /// <summary>
        /// Signs in on the login page: the device is registered, the user signed in, the
        /// configuration loaded, and the asset list opened.
        /// </summary>
        private async Task SignInAsync(string userName = CloudFixture.UserName, string password = CloudFixture.Password)
        {
            // SignIn takes the password first and the user name second.
            SignIn(password, userName);
            // The asset list page is the last step of a successful sign-in.
            await _pages.Until("GoPageAsRootAsync<IAssetListPage>");
        }

        private void SignIn(string password, string userName = CloudFixture.UserName)
        {
            // The values are set before OnCreate, as the page's bindings would fill them.
            var login = new LoginViewModel { Username = userName, Password = password };
            login.OnCreate(null);
            login.Commands["Login"].Execute(null);
        }

        private void OnSessionChanged(LoginResponse session)
        {
            // The fixture's session store gets the same session the app stored, or null after a
            // logout.
            _cloud.Session.AuthSession = session;
        }

        internal static async Task Eventually(Func<bool> condition)
        {
            // Polls every 50 ms; the assertion fails the test once 30 s have passed with the
            // condition still false.
            for (var waited = 0; !condition(); waited += 50)
            {
                Assert.True(waited < 30000, "Timed out");
                await Task.Delay(50);
            }
        }
    }
}
