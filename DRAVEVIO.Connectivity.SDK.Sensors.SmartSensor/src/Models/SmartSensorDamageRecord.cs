using System;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// The smart sensor damage record model.
    /// Each period produces 10 bytes of data from the sensor, 6 bytes are from accX, accY, accZ and 4 from the timestamp.
    /// The timestamp needs to be convert to DateTime before the <see cref="SmartSensorDamageRecord"/> is complete.
    /// </summary>
    public class SmartSensorDamageRecord
    {
        /// <summary>
        /// The root mean squared (RMS) value based on X-axis measurements in the damage period.
        /// </summary>
        public float AccRmsX { get; set; }

        /// <summary>
        /// The root mean squared (RMS) value based on Y-axis measurements in the damage period.
        /// </summary>
        public float AccRmsY { get; set; }

        /// <summary>
        /// The root mean squared (RMS) value based on Z-axis measurements in the damage period.
        /// </summary>
        public float AccRmsZ { get; set; }

        /// <summary>
        /// The timestamp in seconds (unconverted to DateTime) when the damage was measured.
        /// </summary>
        public int TimestampSeconds { get; set; }

        /// <summary>
        /// Initialises the damage record model.
        /// </summary>
        /// <param name="accRmsX">The RMS value for the X acceleration axis.</param>
        /// <param name="accRmsY">The RMS value for the Y acceleration axis.</param>
        /// <param name="accRmsZ">The RMS value for the Z acceleration axis.</param>
        /// <param name="timestampSeconds">The unconverted timestamp, needs to be converted before the damage record is complete.</param>
        public SmartSensorDamageRecord(float accRmsX, float accRmsY, float accRmsZ, int timestampSeconds)
        {
            // The timestamp stays raw seconds here and is converted elsewhere.
            AccRmsX = accRmsX;
            AccRmsY = accRmsY;
            AccRmsZ = accRmsZ;
            TimestampSeconds = timestampSeconds;
        }
    }
}
