namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// Smart sensor firmware class.
    /// </summary>
    public class SmartSensorFirmware
    {
        /// <summary>
        /// The raw firmware image to be sent over the air.
        /// </summary>
        public byte[] FileContent { get; set; }
    }
}
