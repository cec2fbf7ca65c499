/*
 * Tests sign-in, session refresh, configuration download, profile updates, throwing handlers and
 * offline behaviour through the shared cloud fixture. The assertions cover the ApiError codes and
 * messages the invoker produces, as well as the server's state. Most tests sign in through
 * LoginAsync first. Those that test calls without a session clear the session store instead, and
 * later tests undo that by signing in again. xUnit runs the collection's tests one at a time, so
 * this shared state does not race.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Network
{
    /// <summary>
    /// Sign-in and configuration through the app's own client (ApiInvoker and the API facades)
    /// against the stand-in cloud server.
    /// </summary>
    [Collection("Cloud")]
    public class NetworkTests
    {
        private readonly CloudFixture _cloud;

        /// <summary>
        /// A fresh instance is made for every test, so this reset runs before each one; the offline
        /// test sets IsOnline to false on the shared connectivity manager.
        /// </summary>
        public NetworkTests(CloudFixture cloud)
        {
            _cloud = cloud;
            _cloud.Connectivity.IsOnline = true;
        }

        [Fact]
        public async Task RegisterAndLogin_StoreTheSession()
        {
            // Registration needs no session; the server records the device under its UID along
            // with the OS type sent.
            var register = await _cloud.InvokeAsync(AuthApi.RegisterDevice(new DeviceRegisterRequest { DeviceUid = CloudFixture.DeviceUid, OsType = "Android", AppVersion = "1.0.0" }));
            Assert.Null(register.Error);
            Assert.True(register.Result);
            Assert.Equal("Android", _cloud.State.Devices[CloudFixture.DeviceUid].osType);

            // LoginAsync returns null on success, and its success handler fills the session store,
            // whose contents are checked next.
            Assert.Null(await _cloud.LoginAsync());

            var session = _cloud.Session.AuthSession;
            Assert.False(string.IsNullOrEmpty(session.AuthToken));
            Assert.False(string.IsNullOrEmpty(session.RefreshToken));
            Assert.True(session.Expiration > DateTime.UtcNow);
            Assert.Equal(1, session.OrganizationID);
            Assert.Equal("Dana", session.FirstName);
            Assert.Equal(UserRegistrationType.SelfRegisteredUser, session.UserRegistrationType);
        }

        [Fact]
        public async Task Login_WithWrongPassword_FailsWithTheServersMessage()
        {
            var error = await _cloud.LoginAsync("wrong");

            Assert.Equal(ApiErrorCode.Unauthorized, error.ErrorCode);
            Assert.Equal("The user name or password is incorrect.", error.Message);
        }

        [Fact]
        public async Task CallOnExpiredSession_IsRefreshedAndRetried()
        {
            await _cloud.LoginAsync();
            var expired = _cloud.Session.AuthSession;
            // Only the server's copy of the session is expired, so the client still sends the old
            // token. The first attempt is rejected, and the call succeeds only if the invoker
            // refreshes and retries.
            _cloud.State.Sessions.Single(s => s.AuthToken == expired.AuthToken).Expiration = DateTime.UtcNow.AddMinutes(-1);

            var user = await _cloud.InvokeAsync(UserApi.GetCurrentUser());

            Assert.Null(user.Error);
            Assert.Equal(CloudFixture.UserName, user.Result.UserName);
            Assert.Equal(1, user.Result.Organization.OrganizationID);
            // The refresh replaced both tokens in the session store, so later calls use the new
            // pair.
            Assert.NotEqual(expired.AuthToken, _cloud.Session.AuthSession.AuthToken);
            Assert.NotEqual(expired.RefreshToken, _cloud.Session.AuthSession.RefreshToken);
        }

        [Fact]
        public async Task CallOnExpiredSession_WithRejectedRefresh_ClearsTheSession()
        {
            await _cloud.LoginAsync();
            var session = _cloud.Session.AuthSession;
            _cloud.State.Sessions.Single(s => s.AuthToken == session.AuthToken).Expiration = DateTime.UtcNow.AddMinutes(-1);
            // session is the same object the store holds, so overwriting its refresh token makes
            // the refresh request fail.
            session.RefreshToken = "not-a-refresh-token";

            var user = await _cloud.InvokeAsync(UserApi.GetCurrentUser());

            // With the refresh rejected, the call reports SessionExpired and the store's session
            // is cleared to null.
            Assert.Null(user.Result);
            Assert.Equal(ApiErrorCode.SessionExpired, user.Error.ErrorCode);
            Assert.Null(_cloud.Session.AuthSession);
        }

        [Fact]
        public async Task CallWithoutSession_IsUnauthorized()
        {
            // Clearing the store's session sends the call without a token; later tests sign in
            // again.
            _cloud.Session.AuthSession = null;

            var assetTypes = await _cloud.InvokeAsync(AssetTypeApi.GetAssetTypes());

            Assert.Equal(ApiErrorCode.Unauthorized, assetTypes.Error.ErrorCode);
        }

        /// <summary>
        /// The calls GetConfigDataUseCase queues after sign-in, run as one queue.
        /// </summary>
        [Fact]
        public async Task ConfigurationData_Arrives()
        {
            await _cloud.LoginAsync();
            // Each OnSucces handler stores its response in these locals so the results can be
            // asserted after the whole queue ends.
            PackageDrop packageDrop = null;
            var firmwares = new List<FirmwareResponse>();
            var firmwareDetails = new List<FirmwareDetailsResponse>();
            UserProfileResponse profile = null;
            List<MeasurementUnitGroupResponse> units = null;
            List<UserOrganizationResponse> organizations = null;
            var queue = new Queue<IApiCall>();
            queue.Enqueue(AssetTypeApi.GetPackageDrop().OnSucces(p => packageDrop = p));
            // One firmware list call is queued per SensorType value. Each list's handler enqueues
            // one detail call per firmware onto the same queue while it is running, so five
            // details arriving shows InvokeQueueAsync also runs calls added mid-run.
            foreach (var sensorType in Enum.GetValues(typeof(SensorType)).Cast<SensorType>())
            {
                queue.Enqueue(FirmwareApi.GetFirmwareList(sensorType).OnSucces(list =>
                {
                    firmwares.AddRange(list);
                    list.ForEach(f => queue.Enqueue(FirmwareApi.GetFirmwareDetail(f.FirmwareID).OnSucces(firmwareDetails.Add)));
                }));
            }
            queue.Enqueue(UserProfileApi.GetUserProfile().OnSucces(p => profile = p));
            queue.Enqueue(MeasurementApi.GetUserMeasurementUnits().OnSucces(u => units = u));
            queue.Enqueue(UserApi.GetOrganizationHistory().OnSucces(o => organizations = o));

            var result = await _cloud.Invoker.InvokeQueueAsync(queue);

            // IsSuccess covers the whole queue, including the detail calls added during the run.
            Assert.True(result.IsSuccess);
            var motor = packageDrop.AssetTypes.Single(t => t.AssetTypeID == AssetTypeId.Motor);
            Assert.Equal("Power", motor.AssetProperties.Single(p => p.AssetPropertyType == "Nameplate_Power").MeasurementUnitGroup.MeasurementUnitGroupName);
            Assert.Equal("Lubrication", motor.EventLogSubTypes[EventLogType.Maintenance][0].EventLogSubTypeName);
            Assert.Equal(3.584, packageDrop.Bearings.Single(b => b.BearingNo == "6205").Manufacturers.Single().BPFO);
            Assert.Equal(AppConfigKey.EnableQueryProductInformation, packageDrop.Configurations[0].Type);
            Assert.Equal(2, packageDrop.SensorTypes.Single(s => s.SensorTypeId == SensorType.SmartSensor).ConfigurationProfiles[0].MeasurementTypes.Count);
            // Sorting makes the check independent of the order of the lists and of the firmwares
            // within them.
            Assert.Equal(new[] { 10, 11, 20, 30, 40 }, firmwares.Select(f => f.FirmwareID).OrderBy(id => id));
            Assert.Equal(SensorType.Pump, firmwares.Single(f => f.FirmwareID == 20).SensorType);
            Assert.Equal("SkinTemp", firmwareDetails.Single(d => d.FirmwareID == 10).MeasurementTypes[0].MeasurementTypeCode);
            // There is one detail per listed firmware: five IDs, five details.
            Assert.Equal(5, firmwareDetails.Count);
            Assert.Equal(3, profile.UserMeasurementUnits.Count);
            Assert.Equal("°F", units.Single(g => g.MeasurementUnitGroupName == "Temperature").MeasurementUnits.Single(u => u.MeasurementUnitStandard == MeasurementUnitStandard.Imperial).MeasurementUnitSymbol);
            Assert.Equal(new[] { "Dana Demo (private)", "Demo Plant Services" }, organizations.Select(o => o.OrganizationName));
        }

        [Fact]
        public async Task AssetTypesAndFirmwareFile_Arrive()
        {
            await _cloud.LoginAsync();

            var assetTypes = await _cloud.InvokeAsync(AssetTypeApi.GetAssetTypes());
            var file = await _cloud.InvokeAsync(FirmwareApi.GetFirmwareFile(10));
            var missing = await _cloud.InvokeAsync(FirmwareApi.GetFirmwareDetail(99));

            // The asset type names must arrive in exactly this order.
            Assert.Equal(new[] { "Motor", "Pump", "Bearing", "Drive" }, assetTypes.Result.Select(t => t.AssetTypeName));
            Assert.Equal(10, file.Result.FirmwareId);
            // FirmwareContent is Base64. The decoded bytes begin with a header that OtauUtils
            // reads, and firmware 10's header gives version 9.0.
            Assert.Equal("9.0", OtauUtils.DecodeFileHeader(Convert.FromBase64String(file.Result.FirmwareContent)).FirmwareVersion);
            // Not found is not 404, which the app reads as "update the app".
            Assert.Equal(ApiErrorCode.Other, missing.Error.ErrorCode);
            Assert.Equal("There is no such firmware.", missing.Error.Message);
        }

        [Fact]
        public async Task PreferredUnitStandardAndProfileUpdate_AreKept()
        {
            await _cloud.LoginAsync();

            // Order matters: setting the preferred standard to Imperial switches the groups to
            // Imperial, then the profile update sets group 2 back to Metric. Group 4 therefore
            // stays in °F while group 2 reads mm/s.
            await _cloud.InvokeAsync(UserProfileApi.SetPreferredUnitStandard(MeasurementUnitStandard.Imperial));
            await _cloud.InvokeAsync(UserProfileApi.UpdateUserProfile(new UserProfileEditRequest
            {
                SelectedLanguageCode = "de",
                UserMeasurementUnits = new List<UserMeasurementUnitRequest> { new UserMeasurementUnitRequest { MeasurementUnitGroupID = 2, MeasurementUnitStandard = MeasurementUnitStandard.Metric } }
            }));
            var profile = await _cloud.InvokeAsync(UserProfileApi.GetUserProfile());

            Assert.Equal("de", profile.Result.UserLanguage.LanguageCode);
            Assert.Equal("°F", profile.Result.UserMeasurementUnits.Single(u => u.MeasurementUnitGroupID == 4).MeasurementUnitSymbol);
            Assert.Equal("mm/s", profile.Result.UserMeasurementUnits.Single(u => u.MeasurementUnitGroupID == 2).MeasurementUnitSymbol);
        }

        [Fact]
        public async Task AppVersionAndClock_AreAskedWithoutSession()
        {
            _cloud.Session.AuthSession = null;

            // An older app version gets HasUpdate and a download URL; the current 1.0.0 gets no
            // update.
            var outdated = await _cloud.InvokeAsync(DeviceApi.GetLatestAppVersion("Android", "0.9.0"));
            var current = await _cloud.InvokeAsync(DeviceApi.GetLatestAppVersion("Android", "1.0.0"));
            var time = await _cloud.InvokeAsync(AuthApi.GetUTCTime());

            Assert.True(outdated.Result.HasUpdate);
            Assert.False(string.IsNullOrEmpty(outdated.Result.ApplicationUrl));
            Assert.False(current.Result.HasUpdate);
            // The server clock must be within a minute either side of the local clock.
            Assert.InRange(time.Result.UTCTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
        }

        [Fact]
        public async Task AHandlerThatThrows_LetsTheCallEnd_AndTheFailureHandlersRunOnce()
        {
            var failures = 0;
            // Both calls start before either is awaited. The first succeeds, but its success
            // handler throws, which is expected to run its failure handler; the second fails, and
            // its failure handler throws after counting.
            var succeeded = _cloud.Invoker.InvokeAsync(AuthApi.GetUTCTime()
                .OnSucces(_ => throw new InvalidOperationException("success handler"))
                .OnFailure(_ => failures++));
            var failed = _cloud.Invoker.InvokeAsync(AuthApi.Login(new DeviceLoginRequest { Username = CloudFixture.UserName, Password = "wrong", DeviceUid = CloudFixture.DeviceUid })
                .OnFailure(_ =>
                {
                    failures++;
                    throw new InvalidOperationException("failure handler");
                }));

            var ended = Task.WhenAll(succeeded, failed);
            // Racing against a ten-second delay turns a call that never completes into a failed
            // assertion instead of a hung test.
            Assert.Same(ended, await Task.WhenAny(ended, Task.Delay(TimeSpan.FromSeconds(10))));
            await ended;
            // Two means each call ran its failure handler exactly once: one after the success
            // handler threw, and one for the wrong password.
            Assert.Equal(2, failures);
        }

        [Fact]
        public async Task Offline_SyncableCallWritesChangeLog_OtherCallsFail()
        {
            await _cloud.LoginAsync();
            var listener = new TestChangeLogListener();
            // The listener collects the change logs the invoker writes for calls that can be
            // synced later.
            _cloud.Invoker.SetChangeLogListener(listener);
            // Going offline only after sign-in keeps the session in place.
            _cloud.Connectivity.IsOnline = false;

            // The profile update is syncable, so it reports success and becomes one change log
            // instead of a request. The profile read has no such fallback and fails.
            var update = await _cloud.InvokeAsync(UserProfileApi.UpdateUserProfile(new UserProfileEditRequest { SelectedLanguageCode = "sv" }));
            var profile = await _cloud.InvokeAsync(UserProfileApi.GetUserProfile());
            // Connectivity and the listener are restored before asserting, so a failing assertion
            // cannot leave the shared invoker offline or still logging.
            _cloud.Connectivity.IsOnline = true;
            _cloud.Invoker.SetChangeLogListener(null);

            Assert.True(update.Result);
            var changeLog = Assert.Single(listener.ChangeLogs);
            Assert.Equal(ChangeMethod.Update, changeLog.Method);
            Assert.Equal(EntityType.Profile, changeLog.Type);
            // The server did not receive the update, so its stored language is still not "sv".
            Assert.NotEqual("sv", _cloud.State.Users[0].Profile.userLanguage.languageCode);
            Assert.Equal(ApiErrorCode.NetworkUnavaiable, profile.Error.ErrorCode);
        }
    }
}
