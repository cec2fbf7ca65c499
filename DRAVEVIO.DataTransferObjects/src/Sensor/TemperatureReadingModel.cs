/*
 * Nullable unsigned values for failed, successful and timed-out temperature readings.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class TemperatureReadingModel
    {
        public uint? failedReadings { get; set; }
        public uint? successfullReadings { get; set; }
        public uint? timeoutReadings { get; set; }
    }
}
