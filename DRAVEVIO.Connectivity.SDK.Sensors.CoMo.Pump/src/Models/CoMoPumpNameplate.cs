/*
 * Nameplate data for a pump, holding its type, model, motor control type and rated electrical and
 * hydraulic values. The setters are public, so callers can fill an instance for a nameplate write,
 * where CoMoPumpEncoder turns it into bytes; a nameplate read returns the same type.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    public class CoMoPumpNameplate
    {
        public PumpType Type { get; set; }
        public string Model { get; set; }
        public SpeedControlType MotorType { get; set; }
        public float Voltage { get; set; }
        public float Speed { get; set; }
        public float Frequency { get; set; }
        public float Current { get; set; }
        public float Power { get; set; }
        public byte NoOfBlades { get; set; }
        public float RatedFlow { get; set; }
        public float MaxPressure { get; set; }
        public float MaxFluidTemp { get; set; }
        public float HeadPressure { get; set; }
        /// <summary>
        /// Represents Crc field in the nameplate.
        /// </summary>
        public ushort Crc { get; set; }
    }
}
