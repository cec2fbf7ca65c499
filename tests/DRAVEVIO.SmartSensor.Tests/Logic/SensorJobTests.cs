/*
 * Runs each sensor family's load-measurements job, resolved by its SensorTypeKey from
 * DependencyManager, against a simulated sensor that TestSdk first discovers, and records what the
 * job hands back in a Callback. LoadAsync is the common path: discover, resolve, build the
 * parameter from an asset, let the test adjust it, execute, and return the callback. The
 * out-of-range test skips discovery. Results and the job end arrive on separate callback methods,
 * so a test can see an auth error with no end at all. Two tests check the container itself: which
 * families register a password job, and which menu actions each family offers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Configurations;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic
{
    /// <summary>
    /// Each family's load-measurements job as the dashboard runs it: resolved by the asset's
    /// sensor type from the app's container, run against the simulated sensor through the SDK, with
    /// the result and the end of the job reaching the job's callback.
    /// </summary>
    [Collection("Simulated sensors")]
    public class SensorJobTests
    {
        /// <summary>
        /// Calls TestLogic.Init before every test; the tests then resolve jobs and menu builders
        /// from DependencyManager.
        /// </summary>
        public SensorJobTests() => TestLogic.Init();

        [Fact]
        public async Task SmartSensorMeasurementsWithFirmwareAndNameplateReachTheCallback()
        {
            // The nameplate to restore is written only when the sensor has none: the one the SDK
            // tests write is the same.
            var nameplate = new NameplateData(new[] { ("Nameplate_Power", "22"), ("Nameplate_LineFrequency", "50"), ("Nameplate_Voltage", "400"),
                ("Nameplate_Current", "40"), ("Nameplate_Speed", "1470"), ("Nameplate_PowerFact", "0.85") }
                .Select(p => new AssetPropertyResponse { AssetPropertyType = p.Item1, AssetPropertyValue = p.Item2 }));

            // The set action puts the nameplate on the parameter before the job runs.
            var callback = await LoadAsync(SensorTypeKey.SmartSensor, SmartSensorDeviceType.Instance, "S1234-ABCD", p => p.NameplateToBeRestored = nameplate);

            Assert.True(callback.IsSuccessful, callback.Message);
            Assert.Equal("9.0", callback.Result.FirmwareVersion);
            Assert.Equal("22", Value(callback.Result.Nameplate, "Nameplate_Power"));
            Assert.Equal("24", callback.Result.MeasurementData.CumulativeData.Single(f => f.MeasurementTypeCode == "Operating").Value);
            Assert.InRange(callback.Result.MeasurementData.TrendData.Count, 24, 25);
            Assert.Equal("50", callback.Result.MeasurementData.TrendData.Last().TrendValues.Single(f => f.MeasurementTypeCode == "LineFrequency").Value);
        }

        [Fact]
        public async Task MeasurementsNewerThanTheSensorsEndUpToDate()
        {
            var now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

            // A last measurement timestamp of now sends the job down the up-to-date path.
            var callback = await LoadAsync(SensorTypeKey.SmartSensor, SmartSensorDeviceType.Instance, "S1234-ABCD", p => p.LastMeasurementTimestamp = now);

            Assert.True(callback.IsSuccessful, callback.Message);
            // OnJobResult is not called here; the firmware version arrives through
            // OnJobResultUpToDate instead, with no measurement data.
            Assert.Null(callback.Result);
            Assert.Equal("9.0", callback.UpToDate.FirmwareVersion);
            Assert.Null(callback.UpToDate.MeasurementData);
        }

        [Fact]
        public async Task WrongPasskeyReachesTheAuthErrorCallbackWithoutAnEnd()
        {
            // The default passkey "0" authenticates in the other tests; "4321" does not.
            var callback = await LoadAsync(SensorTypeKey.SmartSensor, SmartSensorDeviceType.Instance, "S1234-ABCD", passkey: "4321");

            Assert.True(callback.IsAuthError);
            // OnJobEnd is not called after this auth error, so IsSuccessful keeps its null rather
            // than becoming false.
            Assert.Null(callback.IsSuccessful);
            Assert.Null(callback.Result);
        }

        [Fact]
        public async Task WithoutAPasskey_ASensorAtItsFactoryPasskeyIsAuthenticatedWithTheEmptyAid()
        {
            var now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

            // With a current timestamp the job takes the up-to-date path, so success here turns on
            // the null passkey being accepted.
            var callback = await LoadAsync(SensorTypeKey.Pump, PumpSensorDeviceType.Instance, "P1234-ABCD", p => p.LastMeasurementTimestamp = now, passkey: null);

            Assert.True(callback.IsSuccessful, callback.Message);
        }

        [Fact]
        public async Task ASensorOutOfRangeEndsTheJobWithTheConnectionFailure()
        {
            // There is no DiscoverAsync call here, so "S9999-ZZZZ" is never among the scanned
            // sensors.
            var job = DependencyManager.ResolveKeyed<LoadMeasurements.ISdkJob>(SensorTypeKey.SmartSensor);
            var callback = new Callback();

            await job.ExecuteAsync(new LoadMeasurements.Parameter { Asset = Asset(SensorTypeKey.SmartSensor, "S9999-ZZZZ", "0"), ShowErrorMessages = false }, callback);

            Assert.False(callback.IsSuccessful);
            // The message is compared as the text key itself.
            Assert.Equal("Text_ConnectionSensorFailed", callback.Message);
        }

        [Fact]
        public async Task PumpSensorMeasurementsReachTheCallback()
        {
            var callback = await LoadAsync(SensorTypeKey.Pump, PumpSensorDeviceType.Instance, "P1234-ABCD");

            Assert.True(callback.IsSuccessful, callback.Message);
            Assert.Equal("2.4", callback.Result.FirmwareVersion);
            Assert.InRange(callback.Result.MeasurementData.TrendData.Count, 24, 25);
        }

        [Fact]
        public async Task AmbientTemperatureAndHumidityReachTheCallback()
        {
            var callback = await LoadAsync(SensorTypeKey.Ambient, AmbientSensorDeviceType.Instance, "A1-0A1B2C3D4E");

            Assert.True(callback.IsSuccessful, callback.Message);
            var values = callback.Result.MeasurementData.TrendData.Single().TrendValues;
            // Values are parsed with the invariant culture and must fall within 0.7 of 21.5 and
            // within 0.5 of 45.
            Assert.Equal(21.5, double.Parse(values.Single(v => v.MeasurementTypeCode == "AmbientTemperature").Value, CultureInfo.InvariantCulture), 0.7);
            Assert.Equal(45, double.Parse(values.Single(v => v.MeasurementTypeCode == "AmbientHumidity").Value, CultureInfo.InvariantCulture), 0.5);
        }

        [Fact]
        public async Task CoMoMotorMeasurementsReachTheCallback()
        {
            var callback = await LoadAsync(SensorTypeKey.CoMoMotor, CoMoMotorDeviceType.Instance, "CM1234ABCD");

            Assert.True(callback.IsSuccessful, callback.Message);
            Assert.Equal("1.3.0", callback.Result.FirmwareVersion);
            Assert.NotEmpty(callback.Result.MeasurementData.TrendData);
        }

        [Fact]
        public async Task CoMoPumpMeasurementsReachTheCallback()
        {
            var callback = await LoadAsync(SensorTypeKey.CoMoPump, CoMoPumpDeviceType.Instance, "CP1234ABCD");

            Assert.True(callback.IsSuccessful, callback.Message);
            Assert.NotEmpty(callback.Result.MeasurementData.TrendData);
        }

        [Fact]
        public async Task EcmDriveRecordsReachTheCallback()
        {
            var callback = await LoadAsync(SensorTypeKey.EcmDrive, EcmDriveDeviceType.Instance, "12345678901");

            Assert.True(callback.IsSuccessful, callback.Message);
            // The EcmDrive range is 25 to 26 trend entries, one above the SmartSensor and pump
            // range.
            Assert.InRange(callback.Result.MeasurementData.TrendData.Count, 25, 26);
        }

        [Fact]
        public async Task EdwinMeasurementsReachTheCallback()
        {
            var callback = await LoadAsync(SensorTypeKey.Edwin, EdwinDeviceType.Instance, "10004711");

            Assert.True(callback.IsSuccessful, callback.Message);
            // The SDK tests' trend reset may have emptied the sensor's history before this runs:
            // then the job reports it up to date.
            var result = callback.Result ?? callback.UpToDate;
            // Firmware is read from whichever result arrived.
            Assert.Equal("2021.03.18.1", result.FirmwareVersion);
            // MeasurementData can be null on the up-to-date path; an empty list is then used and
            // the check has nothing to test.
            Assert.All(result.MeasurementData?.TrendData ?? new List<MeasurementTrendData>(), t => Assert.NotEmpty(t.TrendValues));
        }

        [Fact]
        public void AFamilyWithoutAJobUnderAKeyResolvesToNothing()
        {
            // Pump registers a ChangePassword job and Ambient does not. The missing one resolves
            // to null rather than throwing, and IsSupported agrees.
            Assert.NotNull(DependencyManager.ResolveKeyed<ChangePassword.ISdkJob>(SensorTypeKey.Pump));
            Assert.Null(DependencyManager.ResolveKeyed<ChangePassword.ISdkJob>(SensorTypeKey.Ambient));
            Assert.False(DependencyManager.IsSupported<ChangePassword.ISdkJob>(SensorTypeKey.Ambient));
        }

        [Fact]
        public void EveryFamilysMenuItemCarriesAnActionTheDashboardKnows()
        {
            foreach (var key in new[] { SensorTypeKey.SmartSensor, SensorTypeKey.Pump, SensorTypeKey.Edwin, SensorTypeKey.Ambient, SensorTypeKey.EcmDrive, SensorTypeKey.CoMoMotor, SensorTypeKey.CoMoPump })
            {
                var items = DependencyManager.ResolveKeyed<IMenuBuilder>(key).BuildDashboardMenuItems().ToList();
                // Collects the IDs of the top-level items and of their sub items, skipping -1.
                var actions = items.Concat(items.SelectMany(i => i.SubItems.Cast<MenuItemModel>())).Select(i => i.Id).Where(id => id != -1).ToList();

                // Every other ID must be a defined MenuDashboardAction and not 0; the failure
                // message names the family and the bad ID.
                Assert.All(actions, id => Assert.True(Enum.IsDefined(typeof(MenuDashboardAction), id) && id != 0, $"{key.SensorType}: {id}"));
                // Each family must offer LoadMeasurements somewhere in its menu.
                Assert.Contains((int)MenuDashboardAction.LoadMeasurements, actions);
            }
        }

        /// <summary>
        /// passkey defaults to "0", the one that authenticates in these tests. ShowErrorMessages is
        /// turned off for every job run here.
        /// </summary>
        private static async Task<Callback> LoadAsync(SensorTypeKey key, DeviceType deviceType, string name, Action<LoadMeasurements.Parameter> set = null, string passkey = "0")
        {
            // The job finds the sensor among those the scanner has seen.
            await TestSdk.DiscoverAsync(deviceType, name);
            var job = DependencyManager.ResolveKeyed<LoadMeasurements.ISdkJob>(key);
            var parameter = new LoadMeasurements.Parameter { Asset = Asset(key, name, passkey), ShowErrorMessages = false };
            // Runs after the asset is set, so a test's action can change any other field of the
            // parameter.
            set?.Invoke(parameter);
            var callback = new Callback();

            await job.ExecuteAsync(parameter, callback);

            return callback;
        }

        /// <summary>
        /// A minimal asset: the device ID as given, sensor and asset type from the key, the
        /// passkey, AssetID 1 and an empty SensorDetailsResponse.
        /// </summary>
        private static AssetExtendedResponse Asset(SensorTypeKey key, string deviceId, string passkey)
        {
            return new AssetExtendedResponse
            {
                AssetID = 1,
                UniqueID = "asset-" + deviceId,
                DeviceID = deviceId,
                SensorType = key.SensorType,
                AssetType = key.AssetType,
                AuthenticationPassKey = passkey,
                Sensor = new SensorDetailsResponse()
            };
        }

        private static string Value(NameplateData nameplate, string type)
        {
            // Single throws when the type is missing or appears twice, which fails the test.
            return nameplate.Single(p => p.AssetPropertyType == type).AssetPropertyValue;
        }

        /// <summary>
        /// Records what the job reports. IsSuccessful is nullable so a job that never ends can be
        /// told apart from one that ends in failure.
        /// </summary>
        private class Callback : LoadMeasurements.ICallback
        {
            public bool? IsSuccessful { get; private set; }
            public string Message { get; private set; }
            public bool IsAuthError { get; private set; }
            public LoadMeasurements.Result Result { get; private set; }
            public LoadMeasurements.Result UpToDate { get; private set; }

            public void OnJobEnd(bool isSuccessful, string message)
            {
                IsSuccessful = isSuccessful;
                Message = message;
            }

            public void OnJobResult(LoadMeasurements.Result result) => Result = result;
            public void OnJobResultUpToDate(LoadMeasurements.Result result) => UpToDate = result;
            public void OnAuthError() => IsAuthError = true;
            /// <summary>
            /// Status, AID, battery, self-test and fault-detection callbacks are ignored; none of
            /// these tests checks them.
            /// </summary>
            public void OnJobStatusChanged(string status) { }
            public void OnAidGenerated(string aid) { }
            public void OnBatteryRead(SensorFeatureRequest batteryFeature) { }
            public void OnSelfTestComplete(SensorFeatureRequest selfTestFeature) { }
            public void OnFaultDetectionConfigured(SensorFeatureRequest faultDetectionConfigFeature) { }
        }
    }
}
