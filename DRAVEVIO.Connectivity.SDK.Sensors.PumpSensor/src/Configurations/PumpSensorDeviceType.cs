/*
 * Singleton device type for the pump sensor, with a fixed ID string, reporting that it carries
 * scan data.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Configurations
{
    public class PumpSensorDeviceType : DeviceType
    {
        public override string ID { get; } = "PumpSensorDeviceType";

        public override bool HasScanData => true;

        /// <summary>
        /// A private constructor leaves Instance as the only object.
        /// </summary>
        private PumpSensorDeviceType() { }

        public static readonly DeviceType Instance = new PumpSensorDeviceType();
    }
}
