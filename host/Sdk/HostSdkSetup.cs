using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Mobile;

namespace DRAVEVIO.SmartSensor.Host.Sdk
{
    /// <summary>
    /// The mobile setup (Plugin.BLE, here its stand-in) with this machine's platform services.
    /// </summary>
    internal class HostSdkSetup : MobileSdkSetup
    {
        internal override IPlatformServices ResolvePlatformServices()
        {
            return new PlatformServices();
        }
    }
}
