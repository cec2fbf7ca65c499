/*
 * Authenticates to the simulated Edwin sensor, reads its trend history and checks its values, then
 * sets a settings flag and confirms that the next read returns no trends. The listener records
 * errors and the last measurement result, and it rethrows any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    [Collection("Simulated sensors")]
    public class EdwinTests
    {
        [Fact]
        public async Task HistoryComesBackToTheFirstEmptyRecordAndATrendResetLeavesOnlyEmptyRecords()
        {
            var connection = await TestSdk.ConnectAsync(EdwinDeviceType.Instance, "10004711");
            var listener = new Listener();
            // Authentication comes first on this connection, before any read or write below.
            Assert.True(await connection.ExecuteCommandAsync(EdwinCommands.Authenticate, (ushort)0, listener));

            var response = await connection.ExecuteCommandAsync(EdwinCommands.ReadMeasurements, Request(), listener);

            Assert.Empty(listener.Errors);
            Assert.Same(response, listener.Result);
            Assert.Equal("2021.03.18.1", response.FirmwareVersion);
            Assert.InRange(response.TrendList.Count, 25, 26);
            // The sorted indexes must be exactly 1 to Count, with no gaps or repeats, whatever
            // order the trends arrive in.
            Assert.Equal(Enumerable.Range(1, response.TrendList.Count), response.TrendList.Select(t => (int)t.Idx).OrderBy(i => i));
            // The trend with the highest index is the one checked.
            var trend = response.TrendList.OrderBy(t => t.Idx).Last();
            Assert.InRange(trend.AccRMS, 0.4f, 0.6f);
            // Velocity must equal five times acceleration within 0.01; an acceleration of 0.5
            // gives a velocity of 2.5.
            Assert.InRange(trend.VelRMS - 5f * trend.AccRMS, -0.01f, 0.01f);
            Assert.InRange(trend.TemperatureBottom, 38, 42);
            Assert.Equal(3f, trend.Kurtosis);
            Assert.Equal(2, trend.IndexOuterRace);

            // The factory reset job's trend reset: flag 1 of the settings.
            var settings = await connection.ExecuteCommandAsync(EdwinCommands.ReadSettings, null, listener);
            // The settings read back are changed and written back whole, so every other setting
            // keeps its value.
            settings.Flags += 1;
            Assert.True(await connection.ExecuteCommandAsync(EdwinCommands.WriteSettings, settings, listener));
            var afterReset = await connection.ExecuteCommandAsync(EdwinCommands.ReadMeasurements, Request(), listener);

            Assert.Empty(listener.Errors);
            // History is read up to the first empty record; after the reset the first record is
            // already empty, so the list is empty.
            Assert.Empty(afterReset.TrendList);
        }

        /// <summary>
        /// Each read gets a new request carrying the current Unix time in seconds.
        /// </summary>
        private static EdwinMeasurementRequest Request()
        {
            return new EdwinMeasurementRequest { CurrentTimestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
        }

        private class Listener : IReadMeasurementsListener, IAuthenticateListener, IReadSettingsListener, IWriteSettingsListener
        {
            public List<EdwinError> Errors { get; } = new List<EdwinError>();
            public EdwinMeasurementResponse Result { get; private set; }

            public void OnAuthenticateSuccess(byte[] aesKey) { }
            public void OnSettingsRead(EdwinSettings settings) { }
            public void OnSettingsWriteComplete() { }
            public void OnTrendProgress(EdwinTrend measurement, int count) { }
            public void OnSelfTestComplete(EdwinSelfTestData data) { }
            public void OnReadTrendOnDemandComplete(bool isSuccess) { }
            public void OnFaultDetectionConfigured() { }
            public void OnResult(EdwinMeasurementResponse result) => Result = result;
            public void OnEvent(FlowEventType eventType, object payload = null) { }
            public void OnError(EdwinError error) => Errors.Add(error);
            public void OnFail(Exception exception) => throw exception;
        }
    }
}
