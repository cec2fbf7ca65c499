/*
 * Holds three 64-bit timestamp and id values. FirmwareVersion can be set only from within this
 * assembly.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinTrendRequest
    {
        public long CurrentTimestamp { get; set; }
        public long LastMeasurementId { get; set; }
        public long LastMeasurementTimestamp { get; set; }
        public string FirmwareVersion { get; internal set; }
    }
}
