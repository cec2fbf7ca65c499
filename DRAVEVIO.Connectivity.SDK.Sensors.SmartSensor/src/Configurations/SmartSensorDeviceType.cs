/*
 * Single shared SmartSensor device type whose ID equals the key used to register
 * SmartSensorConfig, and which reports that scan data is available.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Configurations
{
    public class SmartSensorDeviceType : DeviceType
    {
        public static readonly DeviceType Instance = new SmartSensorDeviceType();

        public override string ID { get; } = "SmartSensorDeviceType";

        /// <summary>
        /// Private, so Instance is the only object of this type.
        /// </summary>
        private SmartSensorDeviceType()
            : base()
        { }

        public override bool HasScanData
        {
            get { return true; }
        }
    }
}
