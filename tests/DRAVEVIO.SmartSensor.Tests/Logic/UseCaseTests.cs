/*
 * Runs the app's use cases directly, with the cloud fixture's invoker and session, and with Screen
 * proxies as popup managers, navigation managers and callbacks. Each test signs in first. It then
 * awaits the use case, waits on the proxy's recorded calls with Until, and checks the fixture's
 * server state, the repositories or TestDatabase.Rows. Because of the "Cloud" collection, xUnit
 * runs these tests one at a time against one shared fixture. A test that changes the seed leaves
 * it as the others expect, for example the interval test writes the first value back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Sync;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Tests.LocalDb;
using DRAVEVIO.SmartSensor.Tests.Network;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xamarin.Forms;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic
{
    /// <summary>
    /// The use cases as the pages run them, against the stand-in cloud server (and for the
    /// measurements, the simulated sensor). They share the server's invoker and session store:
    /// the app has one invoker, and its one HTTP client takes the token from the store of the
    /// invoker made before it.
    /// </summary>
    [Collection("Cloud")]
    public class UseCaseTests
    {
        /// <summary>
        /// The shared fixture: its Invoker and Session go into every use case, Connectivity
        /// switches the network and State is the server's data the assertions read.
        /// </summary>
        private readonly CloudFixture _cloud;
        private readonly ILocalization _localization = DependencyService.Get<ILocalization>();
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty storage. The
        /// register and config use cases write into it and the login test reads
        /// DeviceRegisteredVersion back from it.
        /// </summary>
        private readonly ILocalStorage _storage = new LocalizationTests.MemoryStorage();

        public UseCaseTests(CloudFixture cloud)
        {
            // TestLogic.Init runs its setup once per process behind a Lazy, so calling it from
            // every constructor costs nothing after the first time. It has to run before any use
            // case resolves services from DependencyService.
            TestLogic.Init();
            _cloud = cloud;
            // The offline test turns the network off. Switching it back on here means no test
            // starts offline because of an earlier one.
            _cloud.Connectivity.IsOnline = true;
        }

        [Fact]
        public async Task Login_StoresTheSessionAndTheConfigurationData()
        {
            // Clearing the session first shows that SignInAsync itself stores the e-mail and
            // device UID, not a test that ran before.
            _cloud.Session.AuthSession = null;

            await SignInAsync();

            Assert.Equal(CloudFixture.UserName, _cloud.Session.EmailAddress);
            Assert.Equal(CloudFixture.DeviceUid, _cloud.Session.DeviceUid);
            // "1" is what TestDeviceParameters.GetAppVersionCode returns; the register use case
            // stores it under this key.
            Assert.Equal("1", _storage.GetData<string>("DeviceRegisteredVersion"));
            Assert.NotEmpty(TestDatabase.Rows<PackageDropAssetTypeDb>());
            Assert.NotEmpty(TestDatabase.Rows<FirmwareDetailsDb>());
            Assert.NotEmpty(TestDatabase.Rows<MeasurementUnitGroupDb>());
            Assert.NotEmpty(TestDatabase.Rows<UserOrganizationDb>());
            // The database file lives for the whole process, so Single also checks that repeated
            // sign-ins leave one profile row, not one per login.
            Assert.Single(TestDatabase.Rows<UserProfileDb>());
        }

        [Fact]
        public async Task AddedLabelAndEvent_ReachTheServer()
        {
            await SignInAsync();
            var asset = await ServerAssetAsync("asset-cooling-motor");
            // Each use case run gets a fresh popup proxy, so Until only sees that run's calls.
            var popup = Screen.Of<IPopupManager>(out var screen);

            // The closing delegate receives only as many answer items as it has parameters, so the
            // label popup's callback gets (Ok, "needs greasing").
            screen.Answer = new object[] { DialogResult.Ok, "needs greasing" };
            await new AddLabelUseCase(_cloud.Invoker, popup, _localization).ExecuteAsync(asset);
            // HideProgressAsync marks the end of the label run; without this wait the event run
            // below would start while the label is still being posted.
            await screen.Until("HideProgressAsync");
            // The event popup gets three values: Ok, the description, and 1, which the assertion
            // at the end finds as the event's subtype ID.
            screen.Answer = new object[] { DialogResult.Ok, "Bearings greased again", 1 };
            // The same proxy is reused, so its Calls still hold the label run. The
            // Text_AddEventSuccess key in the Until below tells the two runs apart.
            await new AddEventUseCase(_cloud.Invoker, popup, _localization).ExecuteAsync(new AddEventUseCase.Parameter { Asset = asset });
            await screen.Until("ShowMessageAndAutoHideAsync Text_AddEventSuccess");

            // The server's asset 1 is the one fetched as asset-cooling-motor. The label has to be
            // on the server and also in the local repository below.
            Assert.Contains(_cloud.State.Assets.Single(a => a.AssetID == 1).Labels, l => l.labelValue == "needs greasing");
            Assert.Contains("needs greasing", (await new AssetRepository().GetAssetById(1)).Labels);

            // An asset added offline is stored without a label list: its first label is added too.
            var fan = await ServerAssetAsync("asset-fan-motor");
            // A null label list is what an asset added offline has; the use case must still create
            // the list for the first label.
            fan.Labels = null;
            // A new proxy, because the old one already has a HideProgressAsync call that would
            // satisfy the next Until at once.
            popup = Screen.Of<IPopupManager>(out screen);
            screen.Answer = new object[] { DialogResult.Ok, "belt checked" };
            await new AddLabelUseCase(_cloud.Invoker, popup, _localization).ExecuteAsync(fan);
            await screen.Until("HideProgressAsync");
            // Asset 3 on the server is the asset fetched as asset-fan-motor.
            Assert.Contains(_cloud.State.Assets.Single(a => a.AssetID == 3).Labels, l => l.labelValue == "belt checked");
            var added = _cloud.State.EventLogs.Single(e => e.eventDescription == "Bearings greased again");
            // Compares asset, type and subtype as one tuple, so a failure shows all three.
            Assert.Equal((1, 8, 1), (added.assetID, (int)added.eventTypeID, added.eventLogSubtypeID));
        }

        [Fact]
        public async Task AddedAsset_IsTransferredAndDeletedWithItsReason()
        {
            await SignInAsync();
            var callback = Screen.Of<AddAssetUseCase.ICallback>(out var added);
            // A new Guid each run keeps the added asset apart from any asset a previous run left
            // on the server. S5678-EFGH is a sensor that no asset holds in the seed.
            var asset = new AssetExtendedResponse
            {
                UniqueID = Guid.NewGuid().ToString(), AssetName = "Mixer motor", PlantID = 1, PlantUniqueID = "plant-riverside", OrganizationID = 1,
                DeviceID = "S5678-EFGH", SensorType = SensorType.SmartSensor, AssetType = AssetTypeId.Motor, ConfigurationProfileID = 1, FirmwareVersion = "9.0",
                Sensor = new SensorDetailsResponse { SensorIdentifier = "S5678-EFGH", Features = new List<SensorFeatureValueRequest>() }
            };

            // AddAssetUseCase reports through the callback proxy, so the test waits for
            // OnAddAssetSuccess instead of relying on ExecuteAsync's return.
            await new AddAssetUseCase(_cloud.Invoker, _cloud.Session, _localization).ExecuteAsync(new AddAssetParameters { AddAssetRequest = asset }, callback);
            await added.Until("OnAddAssetSuccess");
            // Reloads the asset from the local database; the transfer, delete and later lookups
            // use its AssetID from there.
            asset = await new AssetRepository().FindAsync(a => a.UniqueID == asset.UniqueID);
            var transferred = Screen.Of<TransferAssetUseCase.ICallback>(out var transfer);
            // No Until follows, so the check of AssetGroupID below depends on the transfer having
            // reached the local database by the time ExecuteAsync returns.
            await new TransferAssetUseCase(_cloud.Invoker, _cloud.Session).ExecuteAsync(new TransferAssetUseCase.Parameter { Asset = asset, TransferToGroupId = 2 }, transferred);
            Assert.Equal(2, (await new AssetRepository().GetAssetById(asset.AssetID)).AssetGroupID);
            var popup = Screen.Of<IPopupManager>(out var screen);
            // Ok, the comment, the reason as an int and false, in the order the delete popup's
            // closing callback takes them.
            screen.Answer = new object[] { DialogResult.Ok, "Line closed", (int)DeletetionReason.Other, false };
            // The navigation proxy records the GoBackAsync with which the delete ends; the test
            // waits for that.
            await new DeleteAssetUseCase(_cloud.Invoker, Screen.Of<INavigationManager>(out var navigation), popup, _localization).ExecuteAsync(new DeleteAssetUseCase.Parameter { Asset = asset });
            await navigation.Until("GoBackAsync");

            // Requiring exactly this one call also shows that the transfer reported no failure.
            Assert.Equal(new[] { "OnTransferSucces" }, transfer.Calls);
            var deleted = _cloud.State.DeletedAssets.Single(d => d.Asset.UniqueID == asset.UniqueID);
            // The deleted record on the server carries group 2 from the transfer, plus the comment
            // and reason given in the popup.
            Assert.Equal((2, "Line closed", (int)DeletetionReason.Other), (deleted.Asset.AssetGroupID, deleted.Reason.comment, deleted.Reason.reasonID));
            // The local row is gone once the delete completes.
            Assert.Null(await new AssetRepository().GetAssetById(asset.AssetID));
        }

        [Fact]
        public async Task UnknownOrganization_IsReportedAsNotFound()
        {
            await SignInAsync();
            var popup = Screen.Of<IPopupManager>(out var screen);

            // The fixture has no organization with this name, so the join ends in the not-found
            // message, not in navigation.
            await new JoinOrganizationUseCase(_cloud.Invoker, Screen.Of<INavigationManager>(out _), popup, _localization, _cloud.Session)
                .ExecuteAsync(new JoinOrganizationUseCase.Parameter { JoinType = JoinOrganizationType.JoinViaName, RequestString = "No Such Works", IsFromWizard = true });

            await screen.Until("ShowMessageAsync Error_OrganizationNotFound");
        }

        [Fact]
        public async Task SensorMeasurements_AreUploaded_UnlessTheCloudHasNewerOnes()
        {
            await SignInAsync();
            var asset = await ServerAssetAsync("asset-cooling-motor");
            // A second fetch of the same asset. It keeps the LastMeasurementOn from before the
            // upload and is used later as a phone that has not seen the newer data.
            var stale = await ServerAssetAsync("asset-cooling-motor");
            // Makes the simulated SmartSensor discoverable before the load scans for it.
            await TestSdk.DiscoverAsync(SmartSensorDeviceType.Instance, "S1234-ABCD");

            // The upload has to move the server's LastMeasurementOn, and add a LineFrequency row,
            // into the last two hours.
            var uploaded = await LoadMeasurementsAsync(asset);
            Assert.True(_cloud.State.Assets.Single(a => a.AssetID == 1).LastMeasurementOn > DateTime.UtcNow.AddHours(-2));
            Assert.Contains(_cloud.State.Measurements, m => m.AssetID == 1 && m.MeasurementTypeCode == "LineFrequency" && m.Created > DateTime.UtcNow.AddHours(-2));
            // The asset's newest values, as the dashboard shows them, are those uploaded.
            Assert.Equal(new[] { "SkinTemp", "OverallVibration" }, (await ServerAssetAsync("asset-cooling-motor")).Measurements.Where(m => m.TimeStamp > DateTime.UtcNow.AddHours(-2)).Select(m => m.MeasurementTypeCode));
            // Another phone uploads newer measurements.
            _cloud.State.Assets.Single(a => a.AssetID == 1).LastMeasurementOn = DateTime.UtcNow.AddHours(1);
            // The server's LastMeasurementOn is now an hour ahead of anything the stale copy
            // holds, so this upload is refused with Text_NoMeasurementsUploaded.
            var refused = await LoadMeasurementsAsync(stale);

            Assert.Contains("OnMeasurementsSuccess", uploaded.Calls);
            Assert.Contains("OnMeasurementsFail Text_NoMeasurementsUploaded", refused.Calls);
        }

        [Fact]
        public async Task ChangesMadeOffline_AreReplayedOnline()
        {
            await SignInAsync();
            // The test builds its own engine from the fixture's objects, so its runs don't depend
            // on the app's engine in the container.
            var engine = new SyncEngine(_cloud.Invoker, _cloud.Session, _cloud.Connectivity, DependencyService.Get<ILogger>(), _localization);
            await engine.InitializeAsync();
            // The first run brings the organization's assets into the local database.
            await engine.StartAsync();
            // Found only after the first run, which brings the organization's assets into the
            // local database.
            var asset = await new AssetRepository().FindAsync(a => a.UniqueID == "asset-fan-motor");
            var popup = Screen.Of<IPopupManager>(out var screen);
            var feature = new SensorFeatureRequest
            {
                UniqueId = asset.UniqueID, SensorIdentifier = "S2468-ACEG",
                Features = new List<SensorFeatureValueRequest> { new SensorFeatureValueRequest { FeatureKey = "PowerSavingConfiguration", FeatureValue = "{}", TimeStamp = DateTime.UtcNow } }
            };

            // A feature of a sensor that the server doesn't know (409), and a plant.
            var motor = await new AssetRepository().FindAsync(a => a.UniqueID == "asset-cooling-motor");
            // S0000-0000 is a sensor the server doesn't know; the server answers this feature's
            // sync with 409.
            var refused = new SensorFeatureRequest
            {
                UniqueId = motor.UniqueID, SensorIdentifier = "S0000-0000",
                Features = new List<SensorFeatureValueRequest> { new SensorFeatureValueRequest { FeatureKey = "PowerSavingConfiguration", FeatureValue = "{}", TimeStamp = DateTime.UtcNow } }
            };
            // The Guid in the name keeps plant names unique across runs on the shared server
            // state.
            var plant = new PlantResponse { UniqueID = Guid.NewGuid().ToString(), PlantName = "Harbour pumps " + Guid.NewGuid(), OrganizationID = 1 };

            // With the network off, the event, features and plant are stored locally and queued in
            // change logs instead of being sent.
            _cloud.Connectivity.IsOnline = false;
            screen.Answer = new object[] { DialogResult.Ok, "Fan belt tightened", 1 };
            await new AddEventUseCase(_cloud.Invoker, popup, _localization).ExecuteAsync(new AddEventUseCase.Parameter { Asset = asset });
            // The event use case reports success offline as well, yet the server has no such event
            // yet (next assertion).
            await screen.Until("ShowMessageAndAutoHideAsync Text_AddEventSuccess");
            await new AddFeatureUseCase(_cloud.Invoker).ExecuteAsync(new AddFeatureUseCase.Parameters { Asset = asset, Feature = feature });
            await new AddFeatureUseCase(_cloud.Invoker).ExecuteAsync(new AddFeatureUseCase.Parameters { Asset = motor, Feature = refused });
            await new AddPlantUseCase(_cloud.Invoker, _localization).ExecuteAsync(plant);
            Assert.DoesNotContain(_cloud.State.EventLogs, e => e.eventDescription == "Fan belt tightened");
            // As a sync that has lost the network runs the plant's task.
            await new AddPlantSyncTask(_cloud.Invoker, new PlantRepository(), new ChangeLog { EntityId = plant.UniqueID }, _localization).ExecuteAsync();
            Assert.NotNull(await new PlantRepository().FindAsync(p => p.UniqueID == plant.UniqueID));
            _cloud.Connectivity.IsOnline = true;
            // As the sync runs the refused feature's task, before it gets the assets again.
            await new AddSensorFeatureSyncTask(_cloud.Invoker, new AssetRepository(), new SensorFeatureRepository(), new ChangeLog { EntityId = motor.UniqueID }, _localization).ExecuteAsync();
            Assert.DoesNotContain((await new AssetRepository().FindAsync(a => a.UniqueID == motor.UniqueID)).Sensor.Features, f => f.FeatureKey == "PowerSavingConfiguration");
            // The second run replays the queued event, the accepted feature and the plant.
            await engine.StartAsync();

            // Asset 3 is the fan motor the event was added to while offline.
            Assert.Equal(3, _cloud.State.EventLogs.Single(e => e.eventDescription == "Fan belt tightened").assetID);
            Assert.Contains(_cloud.State.Sensors.Single(s => s.SensorIdentifier == "S2468-ACEG").Features, f => f.featureKey == "PowerSavingConfiguration");
            Assert.Contains(_cloud.State.Plants, p => p.UniqueID == plant.UniqueID);
        }

        [Fact]
        public async Task ThePumpsMeasurementInterval_IsReadAndWritten()
        {
            await SignInAsync();
            var asset = await ServerAssetAsync("asset-intake-pump");
            // The simulated sensors in these tests accept the passkey "0"; it is set before each
            // run.
            asset.AuthenticationPassKey = "0";
            // Makes the simulated pump sensor discoverable for the config use case.
            await TestSdk.DiscoverAsync(PumpSensorDeviceType.Instance, "P1234-ABCD");

            // Each run shows the interval read from the sensor and writes the next one.
            Assert.Equal(60, await WriteMeasurementIntervalAsync(asset, 30));
            Assert.Equal(30, await WriteMeasurementIntervalAsync(asset, 60));
        }

        [Fact]
        public async Task ScanAndConnect_FailsAtItsTimeout_OnlyWhileTheSensorRefusesThePasskey()
        {
            await SignInAsync();
            var pump = await ServerAssetAsync("asset-intake-pump");
            pump.AuthenticationPassKey = "0";
            var motor = await ServerAssetAsync("asset-cooling-motor");
            motor.AuthenticationID = null;
            // No AID and a passkey that the simulated sensor doesn't accept, so the connection can
            // only succeed through the passkey popup.
            motor.AuthenticationPassKey = "4321";

            // As the firmware update waits for the rebooted sensor; the passkey popup stays
            // unanswered. The timeout of the first run has passed when the second one fails.
            TestLogic.Popups.AnswerTo["ShowEnterPasswordPopupAsync"] = null;
            try
            {
                // The pump, with the accepted passkey "0", connects inside its timeout.
                var connected = await ScanAndConnectAsync(pump);
                await connected.Until("OnConnectSuccess");
                // The motor's run starts after the pump's has finished, so a timer left from the
                // first run can't be what ends it.
                var refused = await ScanAndConnectAsync(motor);
                await refused.Until("OnConnectFail");

                // Each callback got exactly one call: the pump's connect didn't also fail later,
                // and the motor's fail came once.
                Assert.Equal(new[] { "OnConnectSuccess" }, connected.Calls);
                Assert.Equal(new[] { "OnConnectFail" }, refused.Calls);
            }
            finally
            {
                // Removing the entry makes the popup fall back to TestLogic's Answer, so the
                // passkey setting doesn't leak into other tests.
                TestLogic.Popups.AnswerTo.TryRemove("ShowEnterPasswordPopupAsync", out _);
            }
        }

        [Fact]
        public async Task APictureRequestThatThrows_LetsTheNextOneRun()
        {
            var picture = Path.GetTempFileName();
            // The picture use case takes this file through the environment variable; the finally
            // block clears it and deletes the file.
            Environment.SetEnvironmentVariable("DRAVEVIO_MEDIA_PICTURE", picture);
            try
            {
                var callback = new PictureCallback();
                var useCase = new TakeOrPickPictureUseCase(Screen.Of<IPopupManager>(out _), _localization);
                var pick = new TakeOrPickPictureParameters { RequestType = TakeOrPickRequestType.PickPicture };

                // The callback throws on its first call, and the exception has to reach the caller
                // of ExecuteAsync.
                await Assert.ThrowsAsync<InvalidDataException>(() => useCase.ExecuteAsync(pick, callback));
                // The second run must not be blocked by the first one that threw; the count of 2
                // below shows its callback ran.
                await useCase.ExecuteAsync(pick, callback);
                useCase.Stop();

                Assert.Equal(2, callback.Calls);
            }
            finally
            {
                Environment.SetEnvironmentVariable("DRAVEVIO_MEDIA_PICTURE", null);
                File.Delete(picture);
            }
        }

        [Fact]
        public void AFlowEndsItsLastTask_BeforeItSucceeds()
        {
            var steps = new List<string>();
            // Declared before assignment so the task lambdas can capture flow and call flow.Next()
            // from inside a task.
            Flow flow = null;
            flow = Flow.CreateFlow(
                FlowTask.New(() => flow.Next()).OnEnd(() => steps.Add("first ended")),
                FlowTask.New(() => flow.Next()).OnEnd(() => steps.Add("last ended")));

            flow.Start(() => steps.Add("succeeded"));

            // Each task's OnEnd runs before the flow moves on, and the last task ends before the
            // success action runs.
            Assert.Equal(new[] { "first ended", "last ended", "succeeded" }, steps);
        }

        /// <summary>
        /// Takes the picture only the second time.
        /// </summary>
        private class PictureCallback : TakeOrPickPictureUseCase.ICallback
        {
            /// <summary>
            /// Counts the calls; the first one throws so the test can see the use case recover.
            /// </summary>
            public int Calls { get; private set; }

            public void OnImageLoadSuccess(byte[] imageData)
            {
                // Pre-increment: the first call makes Calls 1 and throws, later calls only count.
                if (++Calls == 1)
                {
                    throw new InvalidDataException();
                }
            }
        }

        private async Task<Screen> ScanAndConnectAsync(AssetExtendedResponse asset)
        {
            var callback = Screen.Of<ScanAndConnectSensorUseCase.ICallback>(out var screen);
            // ShowErrorMessages is false, so failures reach only the callback and no error popup.
            // The 5 s timeout bounds the refused connection in the passkey test.
            await new ScanAndConnectSensorUseCase(_cloud.Invoker).ExecuteAsync(new ScanAndConnectSensorUseCase.Parameter
            {
                Asset = asset, ShowErrorMessages = false, Timeout = TimeSpan.FromSeconds(5)
            }, callback);
            return screen;
        }

        /// <summary>
        /// Registers the device, signs in and fetches the configuration data, as the login page
        /// does.
        /// </summary>
        private async Task SignInAsync()
        {
            var callback = Screen.Of<GetConfigDataUseCase.ICallback>(out var screen);
            // Each step reports to its own callback proxy; the asserted concatenation shows every
            // step succeeded and in this order.
            await new RegisterDeviceUseCase(_cloud.Invoker, _storage, DependencyService.Get<IDeviceParameters>()).ExecuteAsync(null, Screen.Of<RegisterDeviceUseCase.ICallback>(out var registered));
            await new LoginUseCase(_cloud.Invoker, _cloud.Session).ExecuteAsync(new LoginData(CloudFixture.UserName, CloudFixture.Password), Screen.Of<LoginUseCase.ICallback>(out var login));
            await new GetConfigDataUseCase(_cloud.Invoker, _cloud.Session, _storage, _localization).ExecuteAsync(null, callback);

            // Any failure call, or a missing success call, changes the sequence and fails the
            // sign-in.
            Assert.Equal(new[] { "OnRegisterSuccess", "OnLoginSuccess", "OnGetConfigSuccess" }, registered.Calls.Concat(login.Calls).Concat(screen.Calls));
        }

        private async Task<Screen> LoadMeasurementsAsync(AssetExtendedResponse asset)
        {
            // The passkey the simulated sensors accept; the load reads the sensor before it
            // uploads.
            asset.AuthenticationPassKey = "0";
            var callback = Screen.Of<LoadMeasurementsUseCase.ICallback>(out var loaded);
            await new LoadMeasurementsUseCase(_cloud.Invoker, _localization, Screen.Of<IPopupManager>(out var screen))
                .ExecuteAsync(new LoadMeasurementsUseCase.Parameter { Asset = asset, ShowErrorMessages = false }, callback);
            // The prefix matches both OnMeasurementsSuccess and OnMeasurementsFail, so the wait
            // ends on either result.
            await loaded.Until("OnMeasurements");
            return loaded;
        }

        /// <summary>
        /// Reads the sensor's configuration, and writes it with the interval the user sets in the
        /// popup; returns the interval read.
        /// </summary>
        private async Task<double> WriteMeasurementIntervalAsync(AssetExtendedResponse asset, int minutes)
        {
            var popup = Screen.Of<IPopupManager>(out var screen);
            // Leaves the config popup open, so the test can read and change the data before
            // closing it.
            screen.AnswerTo["ShowSensorConfigPopupAsync"] = null;
            var callback = Screen.Of<WriteSensorConfigUseCase.ICallback>(out var written);
            await new WriteSensorConfigUseCase(_cloud.Invoker, popup, _localization)
                .ExecuteAsync(new WriteSensorConfigUseCase.Parameter { Asset = asset, ShowErrorMessages = false }, callback);
            await screen.Until("ShowSensorConfigPopupAsync");
            // Argument 0 is the configuration read from the sensor, which the popup edits in
            // place; argument 1 is the popup's closing handler.
            var config = (SensorConfigData)screen.ArgsOf["ShowSensorConfigPopupAsync"][0];
            var read = config.MeasurementInterval.TotalMinutes;
            // Set on the same object the popup got, so the write that follows Ok sends the new
            // interval.
            config.MeasurementInterval = TimeSpan.FromMinutes(minutes);
            ((DialogClosedEventHandler)screen.ArgsOf["ShowSensorConfigPopupAsync"][1])(DialogResult.Ok);
            await written.Until("OnWriteConfigSuccess");
            return read;
        }

        private async Task<AssetExtendedResponse> ServerAssetAsync(string uniqueId)
        {
            // Asks the server through the fixture's invoker on every call. Single throws if the
            // UniqueID appears more or less than once.
            return (await _cloud.InvokeAsync(AssetApi.GetAssets(1))).Result.Single(a => a.UniqueID == uniqueId);
        }
    }
}
