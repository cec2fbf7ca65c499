namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    /// <summary>
    /// One of the three rated motor configurations of the nameplate (24 bytes: six floats).
    /// </summary>
    public class CoMoMotorConfiguration
    {
        public float Power { get; set; }
        public float LineFrequency { get; set; }
        public float Voltage { get; set; }
        public float Current { get; set; }
        public float Speed { get; set; }
        public float PowerFactor { get; set; }
    }
}
