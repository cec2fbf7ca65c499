/*
 * Nullable counts of failed, successful and timed-out vibration readings.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels
{
    public class VibrationReadingModel
    {
        public uint? FailedReadings { get; set; }

        public uint? SuccessfullReadings { get; set; }

        public uint? TimeoutReadings { get; set; }
    }
}
