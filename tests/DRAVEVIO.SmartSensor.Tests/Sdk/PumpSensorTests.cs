/*
 * Authenticates with a PIN to the simulated pump sensor, writes a nameplate, then reads
 * measurements and checks that the nameplate comes back along with the firmware version,
 * cumulative operating time and trends. The aliases at the top make both listener names refer to
 * the pump sensor's interfaces, while the SmartSensor namespaces still supply the self-test model
 * and other listener types. The single Listener keeps errors and the final result, and it rethrows
 * any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using Xunit;
using IReadMeasurementsListener = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners.IReadMeasurementsListener;
using IWriteNameplateListener = DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners.IWriteNameplateListener;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    [Collection("Simulated sensors")]
    public class PumpSensorTests
    {
        [Fact]
        public async Task WrittenNameplateComesBackWithCumulativeAndTrends()
        {
            var connection = await TestSdk.ConnectAsync(PumpSensorDeviceType.Instance, "P1234-ABCD");
            var listener = new Listener();
            // The PIN must be accepted before the nameplate can be written on this connection.
            Assert.True(await connection.ExecuteCommandAsync(PumpSensorCommands.AuthenticatePin, (short)0, listener));

            var nameplate = new PumpSensorNameplate
            {
                Type = PumpType.VortexPump, Model = "VX-40", MotorType = SpeedControlType.Variable,
                Voltage = 400, Speed = 1450, Frequency = 50, Current = 12, Power = 5.5f, NumberOfBlades = 6,
                RatedFlow = 40, MaximumPressure = 6, MaximumFluidTempreture = 80, HeadPressure = 3
            };
            // The nameplate goes inside a write request, and the call returns true on success.
            Assert.True(await connection.ExecuteCommandAsync(PumpSensorCommands.WriteNameplate, new PumpSensorNameplateWriteRequest { NameplateModel = nameplate }, listener));

            // This request takes the current time in milliseconds, unlike the Edwin request, which
            // uses seconds.
            var request = new PumpSensorMeasurementsRequest { CurrentUnixTimeMillis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            var response = await connection.ExecuteCommandAsync(PumpSensorCommands.ReadMeasurements, request, listener);

            Assert.Empty(listener.Errors);
            Assert.Same(response, listener.Result);
            Assert.Equal("2.4", response.FirmwareVersion);
            // The model, type, blade count and rated flow read back must match what was written
            // above.
            Assert.Equal("VX-40", response.Nameplate.Model);
            Assert.Equal(PumpType.VortexPump, response.Nameplate.Type);
            Assert.Equal(6, response.Nameplate.NumberOfBlades);
            Assert.Equal(40, response.Nameplate.RatedFlow);
            Assert.Equal(24u, response.Cumulative.TotalOperatingTime);
            Assert.InRange(response.Trends.Count(), 24, 25);
            var trend = response.Trends.Last();
            Assert.InRange(trend.PumpRunningSpeed, 20, 30);
            // Motor speed must be 2 % above pump speed, compared to three decimal places; a pump
            // speed of 25 gives 25.5.
            Assert.Equal(trend.PumpRunningSpeed * 1.02f, trend.MotorRunningSpeed, 3);
            Assert.Equal(24, trend.TimeIndexData.Length);
        }

        /// <summary>
        /// Both aliased listener interfaces and the PIN listener are served by this one class; only
        /// OnResult and OnError keep anything.
        /// </summary>
        private class Listener : IReadMeasurementsListener, IAuthenticatePinListener, IWriteNameplateListener
        {
            public List<CommandError> Errors { get; } = new List<CommandError>();
            public PumpSensorMeasurementsResponse Result { get; private set; }

            public void OnAuthenticatePinSuccess() { }
            public void OnAidGenerated(string aid) { }
            public void OnNameplateWriteSuccess() { }
            public void OnResult(PumpSensorMeasurementsResponse result) => Result = result;
            public void OnResultUpToDate(PumpSensorMeasurementsResponse measurements) { }
            public void OnBatteryRead(float batteryVoltage) { }
            public void OnSelfTestComplete(SmartSensorSelfTest result) { }
            public void OnReadTrendOnDemandComplete(bool isSuccess) { }
            public void OnEvent(FlowEventType eventType, object payload = null) { }
            public void OnError(CommandError error) => Errors.Add(error);
            public void OnFail(Exception exception) => throw exception;
        }
    }
}
