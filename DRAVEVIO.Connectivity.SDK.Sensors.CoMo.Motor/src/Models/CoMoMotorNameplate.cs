namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    /// <summary>
    /// Nameplate data of the motor as encoded by the motor encoder (179 bytes).
    /// </summary>
    public class CoMoMotorNameplate
    {
        public string MotorName { get; set; }
        public string SerialNumber { get; set; }
        public byte Retrofit { get; set; }
        public byte Editable { get; set; }
        /// <summary>
        /// Selects which of MotorConfig1 to MotorConfig3 applies.
        /// </summary>
        public byte SelectedMotorConfig { get; set; }
        public MotorType MotorType { get; set; }
        public CoMoMotorConfiguration MotorConfig1 { get; set; }
        public CoMoMotorConfiguration MotorConfig2 { get; set; }
        public CoMoMotorConfiguration MotorConfig3 { get; set; }
        public string DsBearing { get; set; }
        public float DsBpfo { get; set; }
        public float DsBpfi { get; set; }
        public float DsBsf { get; set; }
        public string NdsBearing { get; set; }
        public float NdsBpfo { get; set; }
        public float NdsBpfi { get; set; }
        public float NdsBsf { get; set; }
        /// <summary>
        /// Represents Crc field in the nameplate.
        /// </summary>
        public ushort Crc { get; set; }
    }
}
