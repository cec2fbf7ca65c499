using DRAVEVIO.Connectivity.SDK.Core;

namespace DRAVEVIO.SmartSensor.Host.Sdk
{
    /// <summary>
    /// Initialises the connectivity SDK on this machine, as the Android project's ConnectivitySdk
    /// does on the phone.
    /// </summary>
    public static class ConnectivitySdk
    {
        public static void Init()
        {
            ConnectivityCoreSdk.Init(new HostSdkSetup());
        }
    }
}
