/*
 * Holds what a CoMo motor measurements read returns; its setters are internal, so client code can
 * only read it.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    public class CoMoMotorMeasurementsResponse
    {
        public string FirmwareVersion { get; internal set; }
        public float BatteryVoltage { get; internal set; }
        public CoMoMotorNameplate Nameplate { get; internal set; }
        public IEnumerable<CoMoMotorTrendData> Trends { get; internal set; }
    }
}
