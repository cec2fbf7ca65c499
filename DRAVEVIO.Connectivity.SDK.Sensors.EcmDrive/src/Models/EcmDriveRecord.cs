/*
 * One decoded measurement record, built by EcmDriveDecoder.DecodeRecord from the 56 bytes the
 * measurements reader assembles for each record.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    public class EcmDriveRecord
    {
        /// <summary>
        /// When a read session times out, the last collected record's Timestamp becomes the start
        /// of the next search, so reading resumes from there.
        /// </summary>
        public uint Timestamp { get; set; }

        public sbyte DriveTemperature { get; set; }

        public sbyte AmbTemperature { get; set; }

        public byte DcBusRippleVoltage { get; set; }

        public byte DigitalInputStatus { get; set; }

        public int DcBusVoltage { get; set; }

        public int MotorOutputSpeed { get; set; }

        public int MotorOutputVoltage { get; set; }

        public float MotorOutputCurrent { get; set; }

        public int MotorOutputTorque { get; set; }

        public float MotorOutputPower { get; set; }

        public EcmDriveStatus DriveStatus { get; set; }

        public byte DriveStatusErrorCode { get; set; }
    }
}
