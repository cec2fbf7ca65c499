/*
 * Counts of failed, successful and timed-out temperature readings. TemperatureStatus holds a
 * maximum, its timestamp and values for three ranges split at 50 and 65. All values are nullable
 * uint.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels
{
    public class TemperatureReadingModel
    {
        public uint? FailedReadings { get; set; }

        public uint? SuccessfullReadings { get; set; }

        public uint? TimeoutReadings { get; set; }

    }

    public class TemperatureStatus
    {
        public uint? MaxTemperature { get; set; }

        public uint? MaxTemperatureTimestamp { get; set; }

        public uint? TempRangeLess50 { get; set; }

        public uint? TempRange50_65 { get; set; }

        public uint? TempRangeOver65 { get; set; }
    }
}
