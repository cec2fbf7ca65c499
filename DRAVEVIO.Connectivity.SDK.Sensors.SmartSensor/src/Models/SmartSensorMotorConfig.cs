/*
 * Groups six float ratings describing one motor configuration; each nameplate holds three
 * instances of this class, and every value starts at zero.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// Smart sensor motor configuration.
    /// </summary>
    public class SmartSensorMotorConfig
    {
        public float Current { get; set; }
        public float LineFrequency { get; set; }
        public float Power { get; set; }
        public float PowerFactor { get; set; }
        public float Speed { get; set; }
        public float Voltage { get; set; }        
    }
}
