/*
 * Nullable unsigned values: a maximum temperature, its timestamp, and three range fields for below
 * 50, 50 to 65 and over 65. Being unsigned, these fields cannot hold negative numbers.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class TemperatureStatusModel
    {
        public uint? maxTemperature { get; set; }
        public uint? maxTemperatureTimestamp { get; set; }
        public uint? tempRangeLess50 { get; set; }
        public uint? tempRange50_65 { get; set; }
        public uint? tempRangeOver65 { get; set; }
    }
}
