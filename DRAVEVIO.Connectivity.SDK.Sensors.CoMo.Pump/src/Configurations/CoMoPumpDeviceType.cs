/*
 * Singleton device type for the pump, identified by a fixed id string and reporting no scan data.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations
{
    public class CoMoPumpDeviceType : DeviceType
    {
        private CoMoPumpDeviceType() : base()
        {
        }

        public static readonly DeviceType Instance = new CoMoPumpDeviceType();
        public override string ID => "CoMoPumpDeviceType";
        public override bool HasScanData => false;
    }
}
