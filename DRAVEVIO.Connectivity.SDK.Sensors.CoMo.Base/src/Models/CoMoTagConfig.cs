/*
 * Tag configuration fields: three byte values from RmsThrshldX to RmsThrshldZ, two float sampling
 * frequencies, BLE advertising settings, TrendInterval and CrcField. Their sizes add up to 3 + 8 +
 * 16 + 2 + 2 = 31 bytes, the value of SensorParameters.TagConfigSize.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoTagConfig
    {
        public byte RmsThrshldX { get; set; }
        public byte RmsThrshldY { get; set; }
        public byte RmsThrshldZ { get; set; }
        public float AccSampFreq { get; set; }
        public float MagSampFreq { get; set; }
        public ushort BleFastAdvInterval { get; set; }
        public uint BleFastAdvDuration { get; set; }
        public ushort BleSlowAdvInterval { get; set; }
        public uint BleSlowAdvDuration { get; set; }
        public uint BleOffDuration { get; set; }
        public ushort TrendInterval { get; set; }
        public ushort CrcField { get; set; }
    }
}
