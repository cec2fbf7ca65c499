namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// Calculated data based on the set of motor configuration within <see cref="SmartSensorNameplate"/>.
    /// </summary>
    public class SmartSensorCalibratedData
    {
        /// <summary>
        /// These values are derived from the nameplate's motor configuration.
        /// </summary>
        public float MeasuredCurrent { get; set; }
        public float CalibratedCurrent { get; set; }
        public float CalibratedSpeed { get; set; }
        public float Slip { get; set; }
    }
}
