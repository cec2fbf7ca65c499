/*
 * Exercises the SDK against simulated sensors. Scanning must find both device types. On a
 * connected smart sensor, the tests authenticate with PIN 0 and then write a nameplate or read
 * measurements, checking what the commands return and what one recording listener receives. A
 * wrong PIN must end in an authentication error. A raw self-test buffer must decode to the same
 * temperature in both device decoders. The "Simulated sensors" collection makes xUnit run these
 * tests one after another with the rest of that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    [Collection("Simulated sensors")]
    public class SmartSensorTests
    {
        /// <summary>
        /// Advertised name of the simulated smart sensor that DiscoverAsync and ConnectAsync look
        /// up; the pump sensor test passes its own name.
        /// </summary>
        private const string Name = "S1234-ABCD";

        [Fact]
        public async Task ScanFindsTheSimulatedSmartSensorAndPumpSensorByTheirAdvertisements()
        {
            var smartSensor = await TestSdk.DiscoverAsync(SmartSensorDeviceType.Instance, Name);
            var pumpSensor = await TestSdk.DiscoverAsync(PumpSensorDeviceType.Instance, "P1234-ABCD");

            Assert.Equal(SmartSensorDeviceType.Instance, smartSensor.DeviceType);
            Assert.Equal(PumpSensorDeviceType.Instance, pumpSensor.DeviceType);
        }

        [Fact]
        public async Task WrittenNameplateComesBackWithFirmwareCumulativeAndHealthyTrends()
        {
            var connection = await TestSdk.ConnectAsync(SmartSensorDeviceType.Instance, Name);
            var listener = new Listener();
            // The awaited result is true on success; authentication comes first so the later
            // commands run on an authenticated connection.
            Assert.True(await connection.ExecuteCommandAsync(SmartSensorCommands.AuthenticatePin, (short)0, listener));

            var nameplate = new SmartSensorNameplate { MotorName = "Line 3 fan", SerialNumber = "M-4711" };
            nameplate.MotorConfig1 = new SmartSensorMotorConfig { Power = 22, LineFrequency = 50, Voltage = 400, Current = 40, Speed = 1470, PowerFactor = 0.85f };
            // Both configs are the same object, so two identical configurations are written;
            // selecting the second lets the read-back of SelectedMotorConfig show that the
            // selection survives the round trip.
            nameplate.MotorConfig2 = nameplate.MotorConfig1;
            nameplate.SelectedMotorConfig = 2;
            Assert.True(await connection.ExecuteCommandAsync(SmartSensorCommands.WriteNameplate, nameplate, listener));

            // LastMeasurementUnixTimeSeconds stays at its default, so the sensor has trends to
            // report, unlike in NoNewTrendsEndUpToDate.
            var request = new SmartSensorMeasurementsRequest { CurrentUnixTimeMillis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            var response = await connection.ExecuteCommandAsync(SmartSensorCommands.ReadMeasurements, request, listener);

            Assert.Empty(listener.Errors);
            // The awaited return value and the object passed to OnResult must be the same
            // instance, so callers can use either.
            Assert.Same(response, listener.Result);
            Assert.Equal("9.0", response.FirmwareVersion);
            Assert.Equal(3.0f, response.BatteryVoltage, 2);
            // The nameplate fields read back equal to what was written above, which shows the
            // write reached the simulator.
            Assert.Equal("Line 3 fan", response.Nameplate.MotorName);
            Assert.Equal("M-4711", response.Nameplate.SerialNumber);
            Assert.Equal(22, response.Nameplate.MotorConfig1.Power);
            Assert.Equal(2, response.Nameplate.SelectedMotorConfig);
            Assert.Equal(24, response.Cumulative.OperatingTime);
            // The count may be 24 or 25; only the last record's values are checked.
            Assert.InRange(response.Trends.Count(), 24, 25);
            var trend = response.Trends.Last();
            Assert.Equal(50, trend.LineFrequency);
            Assert.InRange(trend.RunningSpeed, 1475, 1486);
            // The simulated motor runs at 50 to 80 % of its rated power.
            Assert.InRange(trend.Overload, 45, 85);
            Assert.Equal(0, trend.Health);
        }

        [Fact]
        public void ASelfTestsSiliconTemperatureAbove41DegreesIsReadUnsigned()
        {
            // Raw 0x9000, as a sensor at about 52 °C sends it.
            var selfTest = new byte[58];
            // Only byte 14 is set; every other byte, including the one after it, stays zero.
            selfTest[14] = 0x90;

            // Both decoders must agree to two decimal places; SmartSensorDecoder also takes a
            // firmware version string, PumpSensorDecoder does not.
            Assert.Equal(51.99, SmartSensorDecoder.BuildSelfTest(selfTest, "9.0").TempSi, 2);
            Assert.Equal(51.99, PumpSensorDecoder.BuildSelfTest(selfTest).TempSi, 2);
        }

        [Fact]
        public async Task WrongPinReachesTheListenerAsAnAuthenticationError()
        {
            var connection = await TestSdk.ConnectAsync(SmartSensorDeviceType.Instance, Name);
            var listener = new Listener();

            await connection.ExecuteCommandAsync(SmartSensorCommands.AuthenticatePin, (short)4321, listener);

            var error = Assert.Single(listener.Errors);
            Assert.Equal(CommandErrorType.Auth, error.Type);
            Assert.Equal(100, error.Code);
            // OnAuthenticatePinSuccess was never called, so the flag keeps its default false.
            Assert.False(listener.Authenticated);
        }

        [Fact]
        public async Task NoNewTrendsEndUpToDate()
        {
            var connection = await TestSdk.ConnectAsync(SmartSensorDeviceType.Instance, Name);
            var listener = new Listener();
            Assert.True(await connection.ExecuteCommandAsync(SmartSensorCommands.AuthenticatePin, (short)0, listener));

            var now = DateTimeOffset.UtcNow;
            var request = new SmartSensorMeasurementsRequest
            {
                CurrentUnixTimeMillis = now.ToUnixTimeMilliseconds(),
                LastMeasurementUnixTimeSeconds = (int)now.ToUnixTimeSeconds()
            };
            await connection.ExecuteCommandAsync(SmartSensorCommands.ReadMeasurements, request, listener);

            // In that outcome OnResult is not called; OnResultUpToDate receives a response without
            // trends.
            Assert.Null(listener.Result);
            Assert.NotNull(listener.UpToDate);
            Assert.Null(listener.UpToDate.Trends);
        }

        /// <summary>
        /// One instance serves authentication, nameplate writing and measurement reads. Unchecked
        /// callbacks are empty, errors are collected in order, and OnFail rethrows the exception so
        /// a failure isn't lost.
        /// </summary>
        private class Listener : IReadMeasurementsListener, IAuthenticatePinListener, IWriteNameplateListener
        {
            public List<CommandError> Errors { get; } = new List<CommandError>();
            public bool Authenticated { get; private set; }
            public SmartSensorMeasurementsResponse Result { get; private set; }
            public SmartSensorMeasurementsResponse UpToDate { get; private set; }

            public void OnAuthenticatePinSuccess() => Authenticated = true;
            public void OnAidGenerated(string aid) { }
            public void OnNameplateWriteSuccess() { }
            public void OnResult(SmartSensorMeasurementsResponse result) => Result = result;
            public void OnResultUpToDate(SmartSensorMeasurementsResponse measurements) => UpToDate = measurements;
            public void OnBatteryRead(float batteryVoltage) { }
            public void OnSelfTestComplete(SmartSensorSelfTest result) { }
            public void OnSpeedMagRMSWriteComplete(bool success) { }
            public void OnReadTrendOnDemandComplete(bool isSuccess) { }
            public void OnEvent(FlowEventType eventType, object payload = null) { }
            public void OnError(CommandError error) => Errors.Add(error);
            public void OnFail(Exception exception) => throw exception;
        }
    }
}
