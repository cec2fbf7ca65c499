/*
 * Runs the simulated drive through TestSdk. One test sets the clock and then reads the nameplate,
 * another reads the hourly measurement history, and a third alters a reply as it arrives to check
 * that the read ends with a checksum error. The shared Listener records errors and the final
 * measurement result so each test can compare them with what the call returned, and its OnFail
 * rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using Plugin.BLE;
using Plugin.BLE.Abstractions.EventArgs;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    /// <summary>
    /// The collection runs these tests one at a time, so no other sensor test uses the simulated
    /// sensors while they run.
    /// </summary>
    [Collection("Simulated sensors")]
    public class EcmDriveTests
    {
        /// <summary>
        /// This is the name the simulated drive is found by, and it is also expected back as the
        /// nameplate's serial number.
        /// </summary>
        private const string Name = "12345678901";

        [Fact]
        public async Task ClockWriteThenNameplateOfTheDrive()
        {
            var connection = await TestSdk.ConnectAsync(EcmDriveDeviceType.Instance, Name);
            var listener = new Listener();
            // The timestamp is the current Unix time in seconds, cut to int.
            var time = new TimeWriteRequest { Timestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), MeasurementPeriod = 3600 };
            Assert.True(await connection.ExecuteCommandAsync(EcmDriveCommands.WriteTime, time, listener));

            var nameplate = await connection.ExecuteCommandAsync(EcmDriveCommands.ReadNameplate, null, listener);

            Assert.Empty(listener.Errors);
            Assert.Equal("3.05", nameplate.SoftwareVersion);
            Assert.Equal(Name, nameplate.SerialNumber);
            Assert.Equal(7.5f, nameplate.PowerRating);
            Assert.Equal(14.5f, nameplate.MotorRatedCurrent);
            Assert.Equal(1450, nameplate.MotorRatedSpeed);
            Assert.Equal("Conveyor 2 drive", nameplate.Descriptor);
        }

        [Fact]
        public async Task HourlyRecordsOfTheDayComeBackOldestFirst()
        {
            var connection = await TestSdk.ConnectAsync(EcmDriveDeviceType.Instance, Name);
            var listener = new Listener();

            var response = await connection.ExecuteCommandAsync(EcmDriveCommands.ReadMeasurements, 0u, listener);

            Assert.Empty(listener.Errors);
            Assert.Same(response, listener.Result);
            Assert.InRange(response.Records.Count, 25, 26);
            // Every pair of neighbouring records must be exactly 3600 seconds apart, which also
            // shows they are ordered oldest first.
            Assert.All(response.Records.Zip(response.Records.Skip(1)), pair => Assert.Equal(3600u, pair.Second.Timestamp - pair.First.Timestamp));
            var record = response.Records.Last();
            Assert.Equal(EcmDriveStatus.Running, record.DriveStatus);
            Assert.Equal(540, record.DcBusVoltage);
            Assert.Equal(400, record.MotorOutputVoltage);
            Assert.Equal(24, record.MotorOutputSpeed);
            Assert.Equal(25, record.AmbTemperature);
            // The simulated motor runs at 40 to 80 % of its rated 7.5 kW.
            Assert.InRange(record.MotorOutputTorque, 39, 80);
            // Power must equal 0.075 times the torque percentage within 0.1, for example 60 % of
            // the 7.5 kW rating gives 4.5 kW.
            Assert.InRange(record.MotorOutputPower - 0.075f * record.MotorOutputTorque, -0.1f, 0.1f);
        }

        [Fact]
        public async Task AReplyWithABadChecksumEndsTheReadWithAnError()
        {
            var connection = await TestSdk.ConnectAsync(EcmDriveDeviceType.Instance, Name);
            var listener = new Listener();
            // The drive's characteristic is looked up through the BLE plugin by service and
            // characteristic Guid so that a ValueUpdated handler can change the next reply.
            var device = CrossBluetoothLE.Current.Adapter.ConnectedDevices.Single(d => d.Id == connection.Device.Id);
            var service = await device.GetServiceAsync(new Guid("49535343-fe7d-4ae5-8fa9-9fafd205e455"));
            var characteristic = await service.GetCharacteristicAsync(new Guid("49535343-1e4d-4bd9-ba61-23c647249616"));
            // A digit of the drive's next reply is garbled on its way.
            EventHandler<CharacteristicUpdatedEventArgs> garble = null;
            garble = (sender, e) =>
            {
                // The handler removes itself first, so only one reply is altered; it is declared
                // as null first so that the lambda can refer to itself.
                characteristic.ValueUpdated -= garble;
                // XOR with 1 flips only the lowest bit of byte 6, changing the reply while keeping
                // its length.
                e.Characteristic.Value[6] ^= 1;
            };
            characteristic.ValueUpdated += garble;

            var response = await connection.ExecuteCommandAsync(EcmDriveCommands.ReadMeasurements, 0u, listener);

            // The read gives null and exactly one CheckSumMismatch error through OnError, rather
            // than a failure, since OnFail would throw.
            Assert.Null(response);
            Assert.Equal(EcmErrorType.CheckSumMismatch, Assert.Single(listener.Errors).Type);
        }

        /// <summary>
        /// One instance serves all three commands; OnResult keeps the measurement response for the
        /// Assert.Same check.
        /// </summary>
        private class Listener : IReadMeasurementsListener, IReadNameplateListener, IWriteTimeListener
        {
            public List<EcmError> Errors { get; } = new List<EcmError>();
            public EcmDriveMeasurementsResponse Result { get; private set; }

            public void OnMeasurementsRead(IEnumerable<EcmDriveRecord> records) { }
            public void OnNameplateRead(EcmDriveNameplate nameplate) { }
            public void OnTimeWrite() { }
            public void OnResult(EcmDriveMeasurementsResponse result) => Result = result;
            public void OnEvent(FlowEventType eventType, object payload = null) { }
            public void OnError(EcmError error) => Errors.Add(error);
            public void OnFail(Exception exception) => throw exception;
        }
    }
}
