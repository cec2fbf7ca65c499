namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    /// <summary>
    /// One stored trend record, decoded from 34 bytes of trend data.
    /// </summary>
    public class CoMoMotorTrendData
    {
        /// <summary>
        /// Record time as a raw unsigned value from the device.
        /// </summary>
        public uint DateTime { get; set; }
        public float AccRmsVelocityX { get; set; }
        public float AccRmsVelocityY { get; set; }
        public float AccRmsVelocityZ { get; set; }
        public float SkinTemperature { get; set; }
        public float LineFrequency { get; set; }
        public float RunningSpeed { get; set; }
        public ushort BrokenRotorIndex { get; set; }
        public ushort EccentricityIndex { get; set; }
        public byte CurrentX { get; set; }
        public byte CurrentY { get; set; }
        public byte CurrentZ { get; set; }
        public int[] TimeIndexData { get; set; }
        /// <summary>
        /// Represents Crc field in the trend
        /// </summary>
        public ushort CrcField { get; set; }
    }
}
