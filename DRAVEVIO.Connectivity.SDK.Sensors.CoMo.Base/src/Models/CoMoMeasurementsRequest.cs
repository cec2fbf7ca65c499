/*
 * Request input with the current time in Unix milliseconds and the last measurement time in Unix
 * seconds.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoMeasurementsRequest
    {
        public long CurrentUnixTimeMillis { get; set; }
        public int LastMeasurementUnixTimeSeconds { get; set; }
    }
}
