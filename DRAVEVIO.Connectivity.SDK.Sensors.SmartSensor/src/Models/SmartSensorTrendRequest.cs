using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>Smart Sensor trend request parameters.</para>
    /// </summary>
    public class SmartSensorTrendRequest
    {
        /// <summary>
        ///     <para>Gets or sets the timestamp of measurement.</para>
        /// </summary>
        public int Timestamp { get; set; }

        /// <summary>
        ///     <para>Gets or sets nameplate information.</para>
        /// </summary>
        public SmartSensorNameplate Nameplate { get; set; }

        /// <summary>
        /// Internal, so the SDK sets it. Callers provide only Timestamp and Nameplate.
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }
}
