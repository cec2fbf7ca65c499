/*
 * Clock setting sent to the sensor: Unix seconds, the sub-second part in microseconds, and a
 * status.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    internal class ComoRtcConfig
    {
        public uint EpochTime { get; set; }
        public uint MicroSeconds { get; set; }
        public uint Status { get; set; }
    }
}
