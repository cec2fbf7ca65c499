/*
 * Defines the ECM drive device type. The private constructor makes Instance its only object, and
 * that object reports no scan data.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations
{
    public class EcmDriveDeviceType : DeviceType
    {
        private EcmDriveDeviceType() { }

        public static readonly DeviceType Instance = new EcmDriveDeviceType();

        public override bool HasScanData
        {
            get { return false; }
        }

        /// <summary>
        /// Matches the string in the RegisterDeviceConfig attribute on EcmDriveSensorConfig.
        /// </summary>
        public override string ID { get; } = "EcmDriveDeviceType";
    }
}
