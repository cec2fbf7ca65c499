/*
 * Combined measurement result; the setters are internal, so only SDK code fills it and callers
 * just read it.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    public class CoMoPumpMeasurementsResponse
    {
        public string FirmwareVersion { get; internal set; }
        public float BatteryVoltage { get; internal set; }
        public CoMoPumpNameplate Nameplate { get; internal set; }
        public IEnumerable<CoMoPumpTrendData> Trends { get; internal set; }
    }
}
