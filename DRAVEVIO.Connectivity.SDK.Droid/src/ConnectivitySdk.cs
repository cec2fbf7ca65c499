/*
 * Android entry point: Init wraps the caller's Activity in an AndroidSdkSetup and passes it to the
 * core SDK's Init.
 */
using Android.App;
using DRAVEVIO.Connectivity.SDK.Core;

namespace DRAVEVIO.Connectivity.SDK.Droid
{
    public class ConnectivitySdk : ConnectivityCoreSdk
    {
        public static void Init(Activity activity)
        {
            ConnectivityCoreSdk.Init(new AndroidSdkSetup(activity));
        }
    }
}
