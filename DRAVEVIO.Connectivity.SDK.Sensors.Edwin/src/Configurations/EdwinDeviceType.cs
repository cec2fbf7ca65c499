/*
 * Singleton device type whose ID matches the key in EdwinConfig's registration attribute; the
 * private constructor keeps Instance the only object.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations
{
    public class EdwinDeviceType : DeviceType
    {
        public static readonly DeviceType Instance = new EdwinDeviceType();

        private EdwinDeviceType()
        {
        }

        public override string ID { get; } = "EdwinDeviceType";

        public override bool HasScanData => true;
    }
}
