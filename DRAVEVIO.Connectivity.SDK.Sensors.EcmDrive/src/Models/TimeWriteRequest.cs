/*
 * Input for the WriteTime command: a timestamp and a measurement period, both ints.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    public class TimeWriteRequest
    {
        public int Timestamp { get; set; }
        public int MeasurementPeriod { get; set; }
    }
}
