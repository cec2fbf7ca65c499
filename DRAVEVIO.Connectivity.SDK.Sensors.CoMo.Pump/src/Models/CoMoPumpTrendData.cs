/*
 * Trend record for the pump, holding vibration velocities on three axes, skin temperature, running
 * speed, bearing values per axis and fault indicators such as cavitation, clogging and unbalance.
 * ReadTrendProcessor builds a list of these through CoMoPumpDecoder.BuildMeasurements from
 * collected bytes, with each record taking TrendDataSize bytes of the stream.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    public class CoMoPumpTrendData
    {
        /// <summary>
        /// A uint, not System.DateTime; inside this class the name DateTime refers to this
        /// property, so the system type has to be written fully qualified here.
        /// </summary>
        public uint DateTime { get; set; }
        public float AccRmsVelocityX { get; set; }
        public float AccRmsVelocityY { get; set; }
        public float AccRmsVelocityZ { get; set; }
        public float SkinTemperature { get; set; }
        public float RunningSpeed { get; set; }
        public byte BearingX { get; set; }
        public byte BearingY { get; set; }
        public byte BearingZ { get; set; }
        public float BladeProb { get; set; }
        public float FlowTurbulence { get; set; }
        public float Looseness { get; set; }
        public float Misalignment { get; set; }
        public float Cavitation { get; set; }
        public float Unbalance { get; set; }
        public float Clogging { get; set; }
        public int[] TimeIndexData { get; set; }
        /// <summary>
        /// Represents Crc field in the trend
        /// </summary>
        public ushort CrcField { get; set; }
    }
}
