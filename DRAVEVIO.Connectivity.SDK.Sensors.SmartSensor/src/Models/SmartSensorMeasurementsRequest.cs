using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// Smart sensor get measurement request class.
    /// </summary>
    public class SmartSensorMeasurementsRequest
    {
        /// <summary>
        /// The current time is in milliseconds, while the last measurement time is in seconds. Mind
        /// the units when comparing.
        /// </summary>
        public long CurrentUnixTimeMillis { get; set; }
        public int LastMeasurementUnixTimeSeconds { get; set; }
        public bool IsNewSelfTest { get; set; }
        public bool IsSelfTestRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a measurement will be performed independently of the 
        /// trending cycle.
        /// </summary>
        public bool MeasurementOnDemand { get; set; }
        public SmartSensorNameplate NameplateToBeRestored { get; set; }
        public SmartSensorSpeedMagRMS SpeedMagRMSToBeWritten { get; set; }        
    }
}
