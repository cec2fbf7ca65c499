/*
 * Nullable unsigned values for failed, successful and timed-out vibration readings, the same shape
 * as TemperatureReadingModel.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class VibrationReadingModel
    {
        public uint? failedReadings { get; set; }
        public uint? successfullReadings { get; set; }
        public uint? timeoutReadings { get; set; }
    }
}
