using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>Smart Sensor trend on demand request parameters.</para>
    /// </summary>
    public class SmartSensorTrendOnDemandRequest
    {
        /// <summary>
        ///     <para>Gets or sets nameplate information.</para>
        /// </summary>
        public SmartSensorNameplate Nameplate { get; set; }

        /// <summary>
        /// Internal, so the SDK sets it from the connected sensor before building the request.
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }
}
