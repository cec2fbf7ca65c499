namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations
{
    using DRAVEVIO.Connectivity.SDK.Core.Model;

    /// <summary>
    /// AmbientSensor(tm) device type.
    /// </summary>
    public class AmbientSensorDeviceType : DeviceType
    {
        /// <summary>
        /// Private so that Instance stays the only object of this type.
        /// </summary>
        private AmbientSensorDeviceType()
        {
        }

        public static readonly DeviceType Instance = new AmbientSensorDeviceType();

        /// <summary>
        /// Must equal the name given in RegisterDeviceConfig on AmbientSensorConfig.
        /// </summary>
        public override string ID { get; } = "AmbientSensorDeviceType";

        /// <summary>
        /// Checks whether the device has scan data.
        /// </summary>
        /// <value>true if the device has scan data; false otherwise</value>
        public override bool HasScanData => false;
    }
}
