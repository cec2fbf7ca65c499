/*
 * Describes the motor a sensor is fitted to: identity strings, bearing values prefixed Ds and Nds,
 * a checksum and option bytes, and three motor configurations. The class only stores these values
 * and does no validation of them.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// Smart sensor nameplate.
    /// </summary>
    public class SmartSensorNameplate
    {
        public ushort Crc { get; set; }
        public byte ConfigOpt { get; set; }
        public byte Editable { get; set; }
        public MotorType MotorType { get; set; }
        public byte SelectedMotorConfig { get; set; }
        public byte Retrofit { get; set; }
        public string DsBearing { get; set; }
        public string MotorName { get; set; }
        public string NdsBearing { get; set; }
        public string SerialNumber { get; set; }
        public float DsBpfo { get; set; }
        public float DsBpfi { get; set; }
        public float DsBsf { get; set; }
        public float NdsBpfo { get; set; }
        public float NdsBpfi { get; set; }
        public float NdsBsf { get; set; }
        public SmartSensorMotorConfig MotorConfig1 { get; set; }
        public SmartSensorMotorConfig MotorConfig2 { get; set; }
        public SmartSensorMotorConfig MotorConfig3 { get; set; }
        /// <summary>
        /// Internal, so callers outside this assembly can neither read nor set whether a nameplate
        /// is marked as unset.
        /// </summary>
        internal bool NoNameplateSet { get; set; }

        /// <summary>
        /// Initializes this instance of the <see cref="SmartSensorNameplate"/> class.
        /// </summary>
        public SmartSensorNameplate()
        {
            // All three configurations are created here so a fresh instance never holds a null
            // config; a setter can still replace one with null later.
            this.MotorConfig1 = new SmartSensorMotorConfig();
            this.MotorConfig2 = new SmartSensorMotorConfig();
            this.MotorConfig3 = new SmartSensorMotorConfig();
        }
    }
}
