/*
 * Connects to the simulated ambient sensor through TestSdk, runs its measurement read and checks
 * temperature and humidity within a tolerance, with the connection still inactive afterwards.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    [Collection("Simulated sensors")]
    public class AmbientTests
    {
        [Fact]
        public async Task MeasurementsAreReadFromTheAdvertisementWithoutConnecting()
        {
            var connection = await TestSdk.ConnectAsync(AmbientSensorDeviceType.Instance, "A1-0A1B2C3D4E");

            // A new, empty request is enough here; the values come back as properties of the
            // response.
            var response = await connection.ExecuteCommandAsync(AmbientSensorCommands.ReadMeasurements, new AmbientMeasurementsRequest(), new Listener());

            // The simulated room: 21.5 °C and 45 % relative humidity, one byte each on the air.
            Assert.Equal(21.5, response.Temperature, 0.7);
            // The tolerances of 0.7 °C and 0.5 % cover the rounding of the one-byte values noted
            // above.
            Assert.Equal(45, response.Humidity, 0.5);
            // IsActive is false because the values come from the advertisement, so the read must
            // not have opened a link to the sensor.
            Assert.False(connection.IsActive);
        }

        /// <summary>
        /// Turns every reported error or failure into a thrown exception instead of recording it.
        /// </summary>
        private class Listener : IReadMeasurementsListener
        {
            public void OnError(CommandErrorBase error) => throw new InvalidOperationException(error.ToString());
            public void OnFail(Exception exception) => throw exception;
        }
    }
}
