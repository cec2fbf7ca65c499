/*
 * Adds self-test and on-demand flags and an optional fault-detection configuration to a trend
 * request.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinMeasurementRequest : EdwinTrendRequest
    {
        public bool IsSelfTestRequired { get; set; }

        public bool MeasurementOnDemand { get; set; }

        public EdwinFaultDetectionConfig FaultDetectionConfig { get; set; }
    }
}
