using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>Self test request parameters.</para>
    /// </summary>
    public class SmartSensorSelfTestRequest
    {
        /// <summary>
        ///     <para>Gets or sets a value indicating whether a new test is run.</para>
        /// </summary>
        public bool NewTest { get; set; }

        /// <summary>
        /// Internal only, so the SDK fills it before sending. It selects the self-test reply size
        /// through Maintenance.GetSelfTestSize.
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }
}
