using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations
{
    /// <summary>
    ///     Represents a CoMo Motor Device type.
    /// </summary>
    public class CoMoMotorDeviceType : DeviceType
    {
        /// <summary>
        /// Private so that Instance is the only object of this type.
        /// </summary>
        private CoMoMotorDeviceType()
        {
        }

        /// <summary>
        /// Gets the ID
        /// </summary>
        public override string ID { get; } = "CoMoMotorDeviceType";

        /// <summary>
        ///     Gets a value indicating whether the device has scan data.
        /// </summary>
        public override bool HasScanData => false;

        /// <summary>
        /// Single shared instance that configurations and commands point to.
        /// </summary>
        public static readonly DeviceType Instance = new CoMoMotorDeviceType();
    }
}
