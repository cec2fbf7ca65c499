/*
 * Exercises the SDK's CoMo motor and pump commands against simulated sensors reached through
 * TestSdk.ConnectAsync, each test opening a connection by serial number and then sending commands
 * through it. One listener object per test receives every callback, so the asserts read from the
 * listener what the SDK reported besides checking the values the commands return. The first two
 * tests must authenticate before anything else, because an unauthenticated connection has its
 * reads refused, as the third test shows. Writes are read back through ReadMeasurements, which
 * carries the nameplate along with the trends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using Xunit;
using Motor = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using Pump = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests never use the
    /// simulated sensors at the same time.
    /// </summary>
    [Collection("Simulated sensors")]
    public class CoMoTests
    {
        [Fact]
        public async Task MotorGivesBackWrittenNameplateAndTrendsAtTheWrittenInterval()
        {
            var connection = await TestSdk.ConnectAsync(CoMoMotorDeviceType.Instance, "CM1234ABCD");
            var listener = new MotorListener();
            // A false result or an error here would make every later command in the test fail,
            // since reads need an authenticated connection.
            Assert.True(await connection.ExecuteCommandAsync(CoMoCommands.Authenticate, null, listener));

            // The config that was read is changed and written back, so every field except
            // TrendInterval keeps the value the sensor already had.
            var config = await connection.ExecuteCommandAsync(CoMoCommands.ReadConfig, null, listener);
            config.TrendInterval = 1800;
            Assert.True(await connection.ExecuteCommandAsync(CoMoCommands.WriteConfig, config, listener));
            // MotorConfig1 and MotorConfig2 share this one instance, and MotorConfig3 is left at
            // its defaults.
            var motorConfig = new CoMoMotorConfiguration { Power = 22, LineFrequency = 50, Voltage = 400, Current = 40, Speed = 1470, PowerFactor = 0.85f };
            var nameplate = new CoMoMotorNameplate
            {
                MotorName = "Line 3 fan", SerialNumber = "M-4711", MotorType = MotorType.Synchronous, DsBearing = "6312",
                MotorConfig1 = motorConfig, MotorConfig2 = motorConfig, MotorConfig3 = new CoMoMotorConfiguration(), SelectedMotorConfig = 2, Editable = 1
            };
            Assert.True(await connection.ExecuteCommandAsync(CoMoMotorCommands.WriteNameplate, nameplate, listener));

            var request = new CoMoMeasurementsRequest { CurrentUnixTimeMillis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            var response = await connection.ExecuteCommandAsync(CoMoMotorCommands.ReadMeasurements, request, listener);

            Assert.Empty(listener.Errors);
            Assert.Same(response, listener.Result);
            Assert.Equal("1.3.0", response.FirmwareVersion);
            Assert.Equal(3.6f, response.BatteryVoltage, 3);
            Assert.Equal("Line 3 fan", response.Nameplate.MotorName);
            Assert.Equal(MotorType.Synchronous, response.Nameplate.MotorType);
            Assert.Equal("6312", response.Nameplate.DsBearing);
            Assert.Equal(22, response.Nameplate.MotorConfig1.Power);
            // Comparing a tuple checks all three fields in one assert; Retrofit is never set on
            // the nameplate, so its expected value is the default 0.
            Assert.Equal((2, 0, 1), (response.Nameplate.SelectedMotorConfig, response.Nameplate.Retrofit, response.Nameplate.Editable));
            // The count may be one of two values rather than exactly 48, so the test does not
            // depend on where the read falls relative to the trend interval; the pump test, which
            // writes no interval, expects half as many.
            Assert.InRange(response.Trends.Count(), 48, 49);
            var trend = response.Trends.Last();
            Assert.Equal(50, trend.LineFrequency);
            // The simulated motor runs at 50 to 80 % load: 1476 to 1485 rpm.
            Assert.InRange(trend.RunningSpeed, 1476, 1485);
            Assert.Equal(24, trend.TimeIndexData.Length);
        }

        [Fact]
        public async Task PumpGivesBackWrittenNameplateAndTrendsThenIsUpToDate()
        {
            var connection = await TestSdk.ConnectAsync(CoMoPumpDeviceType.Instance, "CP1234ABCD");
            var listener = new PumpListener();
            Assert.True(await connection.ExecuteCommandAsync(CoMoCommands.Authenticate, null, listener));
            var nameplate = new CoMoPumpNameplate { Type = PumpType.ChannelPump, Model = "VX-40", MotorType = SpeedControlType.Fixed, Speed = 1450, NoOfBlades = 6, RatedFlow = 40 };
            Assert.True(await connection.ExecuteCommandAsync(CoMoPumpCommands.WriteNameplate, nameplate, listener));

            var request = new CoMoMeasurementsRequest { CurrentUnixTimeMillis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            var response = await connection.ExecuteCommandAsync(CoMoPumpCommands.ReadMeasurements, request, listener);

            Assert.Empty(listener.Errors);
            Assert.Same(response, listener.Result);
            // Results counts calls to OnResult, so this proves the first read produced exactly one
            // result.
            Assert.Equal(1, listener.Results);
            Assert.Equal("VX-40", response.Nameplate.Model);
            Assert.Equal(PumpType.ChannelPump, response.Nameplate.Type);
            Assert.Equal(6, response.Nameplate.NoOfBlades);
            Assert.InRange(response.Trends.Count(), 24, 25);
            var trend = response.Trends.Last();
            Assert.InRange(trend.RunningSpeed, 1200, 1800);
            // Unbalance scales with speed: at 1500 rpm it is 0.09, and at 1200 rpm it is 0.072;
            // the comparison rounds both to 4 decimals.
            Assert.Equal(0.09f * trend.RunningSpeed / 1500, trend.Unbalance, 4);

            // Passing the newest trend's time as the last measurement leaves nothing newer to
            // send, so this read goes to OnResultUpToDate rather than OnResult and returns no
            // trends.
            request.LastMeasurementUnixTimeSeconds = (int)trend.DateTime;
            var upToDate = await connection.ExecuteCommandAsync(CoMoPumpCommands.ReadMeasurements, request, listener);

            Assert.Empty(listener.Errors);
            Assert.Same(upToDate, listener.UpToDate);
            Assert.Null(upToDate.Trends);
        }

        [Fact]
        public async Task ErrorAnswerReachesTheListenerAsTheCoMoError()
        {
            // A new connection is not authenticated: the sensor refuses reads with an error answer.
            var connection = await TestSdk.ConnectAsync(CoMoMotorDeviceType.Instance, "CM1234ABCD");
            // Closing the connection drops any authentication it already had, so the reconnect
            // below starts unauthenticated.
            await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(connection.Device);
            connection = await TestSdk.ConnectAsync(CoMoMotorDeviceType.Instance, "CM1234ABCD");
            var listener = new MotorListener();

            var response = await connection.ExecuteCommandAsync(CoMoMotorCommands.ReadMeasurements, new CoMoMeasurementsRequest(), listener);

            Assert.Null(response);
            var error = Assert.Single(listener.Errors);
            Assert.Equal(CoMoErrorType.ResponseError, error.Type);
            Assert.Equal(CoMoErrorCode.NotAuthenticated, error.CommandErrorCode);
        }

        private class MotorListener : Listener<CoMoMotorMeasurementsResponse>, Motor.IReadMeasurementsListener, Motor.IWriteNameplateListener
        {
        }

        private class PumpListener : Listener<CoMoPumpMeasurementsResponse>, Pump.IReadMeasurementsListener, Pump.IWriteNameplateListener
        {
        }

        /// <summary>
        /// Every callback is implemented here, mostly as no-ops, so one object can serve any of the
        /// base CoMo commands; the subclasses add the motor or pump interfaces on top.
        /// </summary>
        private abstract class Listener<TResponse> : IAuthenticateListener, IReadConfigListener, IWriteConfigListener
        {
            public List<CoMoError> Errors { get; } = new List<CoMoError>();
            public TResponse Result { get; private set; }
            public int Results { get; private set; }
            public TResponse UpToDate { get; private set; }

            public void OnAuthenticateSuccess() { }
            public void OnConfigRead(CoMoTagConfig config) { }
            public void OnConfigWrite() { }
            public void OnNameplateWriteSuccess() { }
            /// <summary>
            /// Both the last result and the number of calls are kept, so a test can check which
            /// callback a read reached and how many times.
            /// </summary>
            public void OnResult(TResponse result)
            {
                Result = result;
                Results++;
            }
            public void OnResultUpToDate(TResponse measurements) => UpToDate = measurements;
            public void OnBatteryRead(float batteryVoltage) { }
            public void OnEvent(FlowEventType eventType, object payload = null) { }
            public void OnError(CoMoError error) => Errors.Add(error);
            /// <summary>
            /// Rethrowing makes an SDK failure fail the test instead of being recorded quietly the
            /// way errors are.
            /// </summary>
            public void OnFail(Exception exception) => throw exception;
        }
    }
}
