/*
 * Filled by ReadMeasurementsProcessor with converted temperature and humidity values and UTC read
 * time.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models
{
    using System;

    public class AmbientMeasurementsResponse
    {
        public double Temperature { get; set; }

        public double Humidity { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
