/*
 * Singleton device type identified as "CoMoDeviceType" that reports no scan data; the private
 * constructor leaves Instance as the only object.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations
{
    public class CoMoDeviceType : DeviceType
    {
        public override string ID { get; } = "CoMoDeviceType";

        private CoMoDeviceType() { }

        public override bool HasScanData => false;

        public static readonly DeviceType Instance = new CoMoDeviceType();
    }
}
