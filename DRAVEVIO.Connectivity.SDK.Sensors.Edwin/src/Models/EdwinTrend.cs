/*
 * Holds one trend record: a timestamp and index, vibration statistics (RMS, kurtosis, skewness,
 * peak, form factor, velocity RMS), three temperature readings, bearing flags and four bearing
 * race indices.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinTrend
    {
        public uint Timestamp { get; set; }
        public uint Idx { get; set; }
        public float AccRMS { get; set; }
        public float Kurtosis { get; set; }
        public float Skewness { get; set; }
        public float Peak { get; set; }
        public float FormFactor { get; set; }
        /// <summary>
        /// Temperatures are stored as whole Int32 values, and this class applies no scaling to
        /// them.
        /// </summary>
        public Int32 TemperatureTop { get; set; }
        public Int32 TemperatureBottom { get; set; }
        public Int32 TemperatureMcu { get; set; }
        public Int32 BearingFlags { get; set; }
        public Int32 IndexInnerRace { get; set; }
        public Int32 IndexOuterRace { get; set; }
        public Int32 IndexRollerRace { get; set; }
        public Int32 IndexCageRace { get; set; }
        public float VelRMS { get; set; }
    }
}
