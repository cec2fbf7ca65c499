using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// Smart sensor cumulative class.
    /// </summary>
    public class SmartSensorCumulative
    {
        public ushort Crc { get; set; }
        public byte MotorStatus { get; set; }
        public byte PreviousMotorStatus { get; set; }
        public ushort NumberOfStarts { get; set; }
        public ushort OperatingTime { get; set; }
        /// <summary>
        /// Used as a seconds count.
        /// </summary>
        public uint StartTimeSeconds { get; set; }
        public float TotalPowerConsumed { get; set; }

        /// <summary>
        /// Gets the timestamp for when the cumulative measurements are calculated.
        /// This is set in the UnixTime class.
        /// </summary>
        public DateTime Timestamp { get; set; }
    }
}
