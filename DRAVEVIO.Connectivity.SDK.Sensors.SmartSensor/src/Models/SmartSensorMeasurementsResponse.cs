/*
 * Carries the results of a measurement read: firmware version, battery voltage and nameplate,
 * which only this assembly can set, plus cumulative data and trends that any caller may replace.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// Smart sensor get measurement response class.
    /// </summary>
    public class SmartSensorMeasurementsResponse
    {
        public string FirmwareVersion { get; internal set; }
        public float BatteryVoltage { get; internal set; }
        public SmartSensorNameplate Nameplate { get; internal set; }
        public SmartSensorCumulative Cumulative { get; set; }
        public IEnumerable<SmartSensorTrend> Trends { get; set; }        
    }
}
