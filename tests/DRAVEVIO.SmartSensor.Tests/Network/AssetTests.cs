/*
 * Tests the asset, picture, measurement, firmware-update, event and sensor calls against the
 * shared cloud fixture. Each test signs in first, then checks both the responses it gets back and
 * the server's in-memory state through _cloud.State. The class belongs to the "Cloud" collection,
 * so xUnit runs these tests one after another on the fixture's single server, blob emulator and
 * session store, and each test sees what earlier ones left behind. Tests that write data use fresh
 * GUIDs as unique IDs so they do not collide with the seed or with each other. The one test that
 * changes seed state puts it back before asserting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Network
{
    /// <summary>
    /// Assets, pictures, measurements, events and sensors through the app's own client against the
    /// stand-in cloud server and its seed data.
    /// </summary>
    [Collection("Cloud")]
    public class AssetTests
    {
        /// <summary>
        /// The seeded cooling motor is kept as both its numeric ID and its unique ID, because the
        /// picture calls take both.
        /// </summary>
        private const int CoolingMotorId = 1;
        private const string CoolingMotorUniqueId = "asset-cooling-motor";

        private readonly CloudFixture _cloud;

        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one. It
        /// undoes a test in the same collection that set the shared connectivity manager offline.
        /// </summary>
        public AssetTests(CloudFixture cloud)
        {
            _cloud = cloud;
            _cloud.Connectivity.IsOnline = true;
        }

        [Fact]
        public async Task AddedAsset_IsListedEditedAndDeleted()
        {
            await _cloud.LoginAsync();
            // The asset's unique ID is a fresh GUID so the listing and the deletion record match
            // this run only. Its DeviceID names a seeded sensor whose AssetID the final assertion
            // expects to be cleared after deletion.
            var asset = new AssetExtendedResponse
            {
                UniqueID = Guid.NewGuid().ToString(),
                AssetName = "Conveyor motor",
                SerialNumber = "NM-26-000042",
                PlantID = 1,
                OrganizationID = 1,
                DeviceID = "S5678-EFGH",
                SensorType = SensorType.SmartSensor,
                AssetType = AssetTypeId.Motor,
                ConfigurationProfileID = 1,
                CreatedOn = DateTime.UtcNow,
                AssetProperties = new List<AssetPropertyResponse> { new AssetPropertyResponse { AssetPropertyType = "Nameplate_Power", AssetPropertyValue = "11" } }
            };

            // The steps run in order and each feeds the next: the edit and the delete use the
            // server-assigned AssetID from the add response, not the request object.
            var added = await _cloud.InvokeAsync(AssetApi.AddAsset(asset, "plant-riverside"));
            var listed = await _cloud.InvokeAsync(AssetApi.GetAssets(1));
            var edited = await _cloud.InvokeAsync(AssetApi.EditAsset(added.Result, new EditAssetRequest(added.Result, added.Result.AssetProperties) { AssetName = "Belt conveyor motor" }));
            var deleted = await _cloud.InvokeAsync(AssetApi.DeleteAsset(new DeleteAssetRequest { AssetId = added.Result.AssetID, ReasonID = (int)DeletetionReason.AssetUpgrade, Comment = "Replaced by a larger motor" }));
            var remaining = await _cloud.InvokeAsync(AssetApi.GetAssets(1));

            // The server fills in what the request lacked: the plant name from plant 1, and the
            // property name "Power" from the property type "Nameplate_Power".
            var listedAsset = listed.Result.Single(a => a.UniqueID == asset.UniqueID);
            Assert.Equal("S5678-EFGH", listedAsset.DeviceID);
            Assert.Equal("Riverside pump station", listedAsset.PlantName);
            Assert.Equal("Power", listedAsset.AssetProperties.Single().AssetPropertyName);
            Assert.Equal("Belt conveyor motor", edited.Result.AssetName);
            // EditAssetRequest is built from the added asset and its properties, so changing only
            // the name keeps the nameplate power of 11.
            Assert.Equal("11", edited.Result.AssetProperties.Single().AssetPropertyValue);
            Assert.True(deleted.Result);
            Assert.DoesNotContain(remaining.Result, a => a.UniqueID == asset.UniqueID);
            // Deleting records the comment in State.DeletedAssets and detaches the sensor, whose
            // AssetID becomes null.
            Assert.Equal("Replaced by a larger motor", _cloud.State.DeletedAssets.Single(d => d.Asset.UniqueID == asset.UniqueID).Reason.comment);
            Assert.Null(_cloud.State.Sensors.Single(s => s.SensorIdentifier == "S5678-EFGH").AssetID);
        }

        [Fact]
        public async Task AddedPicture_IsDownloadedFromBlobStorage_UntilDeleted()
        {
            await _cloud.LoginAsync();
            // The picture travels as Base64 in FileContent, and the download must return the
            // original bytes, which proves the round trip through blob storage.
            var bytes = Encoding.ASCII.GetBytes("nameplate picture of the cooling water motor");
            var picture = new AssetPictureRequest { UniqueId = Guid.NewGuid().ToString(), PictureType = AssetPictureType.NameplateImage, FileContent = Convert.ToBase64String(bytes) };

            var added = await _cloud.InvokeAsync(AssetApi.AddPicture(CoolingMotorId, CoolingMotorUniqueId, picture));
            var path = added.Result.PicturePath.Single(p => p.Size == PictureSize.FullSize).Path;
            var downloaded = await _cloud.InvokeAsync(AssetApi.DownloadPicture(path));
            await _cloud.InvokeAsync(AssetApi.DeletePicture(CoolingMotorId, CoolingMotorUniqueId, picture));
            // Downloading the same path after deletion is expected to fail. That shows the blob
            // itself is removed, not only the entry in the asset's picture list.
            var afterDelete = await _cloud.InvokeAsync(AssetApi.DownloadPicture(path));
            var asset = await _cloud.InvokeAsync(AssetApi.GetAsset(CoolingMotorId));

            Assert.StartsWith("http://127.0.0.1:", path);
            Assert.Equal(bytes, downloaded.Result);
            Assert.NotNull(afterDelete.Error);
            Assert.DoesNotContain(asset.Result.AssetPictures, p => p.UniqueId == picture.UniqueId);
        }

        [Fact]
        public async Task MeasurementOlderThanStored_IsRefused_NewerIsStored()
        {
            await _cloud.LoginAsync();
            var now = DateTime.UtcNow;
            // This local helper builds one SkinTemp reading for the seeded fan motor (asset 3)
            // with a fresh unique ID; only the time taken and the value vary.
            MeasurementData Measurement(DateTime takenOn, string temperature) => new MeasurementData
            {
                UniqueID = Guid.NewGuid().ToString(),
                AssetID = 3,
                AssetUniqueID = "asset-fan-motor",
                MeasurementTakenOn = takenOn,
                CumulativeData = new List<MeasurementDataField> { new MeasurementDataField { MeasurementTypeCode = "SkinTemp", Value = temperature } }
            };

            // Order matters: the newer reading goes first, so the one taken an hour earlier is
            // older than what is stored and is refused with PreconditionFailed. The message equals
            // the localization key because TestLocalization returns keys unchanged.
            var newer = await _cloud.InvokeAsync(MeasurementApi.PostMeasurementData(Measurement(now, "38.5")));
            var older = await _cloud.InvokeAsync(MeasurementApi.PostMeasurementData(Measurement(now.AddHours(-1), "37.0")));

            Assert.Null(newer.Error);
            Assert.Equal(ApiErrorCode.PreconditionFailed, older.Error.ErrorCode);
            Assert.Equal("Text_NewerMeasurementsCloud", older.Error.Message);
            // Only 38.5 remains for the fan motor's SkinTemp, so the refused reading left no row
            // behind.
            Assert.Equal(new[] { "38.5" }, _cloud.State.Measurements.Where(m => m.AssetID == 3 && m.MeasurementTypeCode == "SkinTemp").Select(m => m.Value));
        }

        /// <summary>
        /// The trend page converts the values from US customary units (TrendDataViewModel); the
        /// fan motor's sensor has no subscription. Seed: the cooling motor's 41.5 and 43.0 °C,
        /// 4.8 and 5.6 mm/s.
        /// </summary>
        [Fact]
        public async Task MeasurementValues_AreInUsCustomaryUnits_ForASubscribedSensorOnly()
        {
            await _cloud.LoginAsync();
            // The window runs three days from a fixed UTC midnight so that it covers the seeded
            // readings.
            var from = new DateTime(2026, 11, 30, 0, 0, 0, DateTimeKind.Utc);

            // Measurement type IDs go as the comma-separated string "1,2". Asset 3 is asked the
            // same question to exercise the subscription check.
            var values = await _cloud.InvokeAsync(MeasurementApi.GetMeasurementsValue(CoolingMotorId, "1,2", from, from.AddDays(3)));
            var unsubscribed = await _cloud.InvokeAsync(MeasurementApi.GetMeasurementsValue(3, "1,2", from, from.AddDays(3)));

            Assert.Equal(new[] { 106.7, 109.4, Math.Round(4.8 / 25.4, 4), Math.Round(5.6 / 25.4, 4) }, values.Result.SelectMany(t => t.Measurements).Select(m => Math.Round(Convert.ToDouble(m.MeasurementValue), 4)));
            Assert.Equal(ApiErrorCode.InvalidSubscription, unsubscribed.Error.ErrorCode);
        }

        /// <summary>
        /// Seed: SmartSensor firmware 9.0 and 9.1, pump firmware 2.4; the fan motor's SmartSensor
        /// and the pump's sensor run 9.0 and 2.4.
        /// </summary>
        [Fact]
        public async Task AnAssetsFirmwareUpdate_IsTheNewestOnlineFirmwareAboveItsSensorsVersion()
        {
            await _cloud.LoginAsync();

            // Asset 3 is the fan motor and asset 2 the pump. The fan is offered firmware 11,
            // version 9.1, above its sensor's 9.0. The pump's sensor already runs 2.4 with nothing
            // newer in the seed, so it gets no update object at all.
            var fan = await _cloud.InvokeAsync(AssetApi.GetAsset(3));
            var pump = await _cloud.InvokeAsync(AssetApi.GetAsset(2));

            Assert.Equal((true, 11, "9.1"), (fan.Result.FirmwareUpdate.UpdateAvailable, fan.Result.FirmwareUpdate.UpdateFirmwareID, fan.Result.FirmwareUpdate.UpdateFirmwareVersion));
            Assert.Null(pump.Result.FirmwareUpdate);
        }

        /// <summary>
        /// Seed: two open vibration alerts of the cooling motor, a closed maintenance event of it,
        /// an open alarm of the intake pump.
        /// </summary>
        [Fact]
        public async Task Events_AreFilteredAndGrouped()
        {
            await _cloud.LoginAsync();

            // groupEvents merges open events into one entry that lists their IDs, and filterClosed
            // drops the closed event. The second call filters by type and by asset IDs without
            // grouping.
            var open = await _cloud.InvokeAsync(EventLogApi.GetEventLogs(EventLogType.All, 1, groupEvents: true, filterClosed: true));
            var alarms = await _cloud.InvokeAsync(EventLogApi.GetEventLogsByAssetId(EventLogType.Alarms, new List<int> { CoolingMotorId, 2 }, groupEvents: false));

            // The use-case tests add open events of their own.
            var seeded = open.Result.Where(e => e.EventLogId <= 4).ToList();
            // The expected order is event 4 alone first, then events 1 and 2 grouped with a count
            // of two; event 3 is absent.
            Assert.Equal(new[] { new long[] { 4 }, new long[] { 1, 2 } }, seeded.Select(e => e.EventLogIDList.ToArray()));
            Assert.Equal(2, seeded[1].CountOfEventLogs);
            // Among the alarms of assets 1 and 2, only the intake pump's is returned; the cooling
            // motor's entries are alerts.
            Assert.Equal("Intake pump", Assert.Single(alarms.Result).AssetName);
        }

        /// <summary>
        /// Seed: the fan motor's SmartSensor (revision B) has no subscription; unused activation
        /// codes are left.
        /// </summary>
        [Fact]
        public async Task ASensor_HasItsHardware_TheBasicSubscriptionWithoutAPaidOne_AndItsAssetsNameplate()
        {
            await _cloud.LoginAsync();
            // The unused activation codes are captured first so they can be marked used for one
            // call and then released.
            var unused = _cloud.State.ActivationCodes.Where(c => c.UsedFor == null).ToList();

            var fan = await _cloud.InvokeAsync(AssetApi.GetAsset(3));
            var sensor = await _cloud.InvokeAsync(SensorApi.GetSensor("S2468-ACEG", SensorType.SmartSensor));
            // Marking the captured codes as used makes HasAvailableSubscriptions false. They are
            // released right after the call, before any assertion can throw, so later tests in the
            // collection still find them.
            unused.ForEach(c => c.UsedFor = "S1234-ABCD");
            var withoutCodes = await _cloud.InvokeAsync(SensorApi.GetSensor("S2468-ACEG", SensorType.SmartSensor));
            unused.ForEach(c => c.UsedFor = null);

            Assert.Equal("B", fan.Result.Sensor.Hardware.HardwareRevisionName);
            // A sensor without a paid subscription reports the basic one, and reports available
            // subscriptions while unused codes exist.
            Assert.Equal((true, true), (fan.Result.Sensor.Subscription.IsBasicSubscription, fan.Result.Sensor.Subscription.HasAvailableSubscriptions));
            Assert.Equal((true, false), (sensor.Result.Subscription.IsBasicSubscription, withoutCodes.Result.Subscription.HasAvailableSubscriptions));
            // GetSensor also returns the asset's nameplate properties; the seeded power here is 4.
            Assert.Equal("4", sensor.Result.AssetProperties.Single(p => p.AssetPropertyType == "Nameplate_Power").AssetPropertyValue);
        }

        [Fact]
        public async Task UnknownSensor_IsSensorNotFound()
        {
            await _cloud.LoginAsync();

            // An identifier absent from the seed yields a null result and the specific
            // SensorNotFound code rather than a generic error.
            var sensor = await _cloud.InvokeAsync(SensorApi.GetSensor("X9999-ZZZZ", SensorType.SmartSensor));

            Assert.Null(sensor.Result);
            Assert.Equal(ApiErrorCode.SensorNotFound, sensor.Error.ErrorCode);
        }
    }
}
