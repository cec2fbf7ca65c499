/*
 * Collects the results of a measurement run: firmware version, trend records and optional
 * self-test data.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinMeasurementResponse
    {
        public string FirmwareVersion { get; set; }

        public List<EdwinTrend> TrendList { get; set; }

        public EdwinSelfTestData SelfTest { get; set; }

        public EdwinMeasurementResponse()
        {
            // Starts as an empty list, so TrendList is non-null before any trend is read.
            TrendList = new List<EdwinTrend>();
        }
    }
}
