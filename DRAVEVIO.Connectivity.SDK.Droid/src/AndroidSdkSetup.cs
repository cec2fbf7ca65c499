/*
 * Supplies the Android-specific setup for the mobile SDK by keeping the Activity it is given and
 * passing it to PlatformServices whenever platform services are resolved.
 */
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Droid.Native;
using DRAVEVIO.Connectivity.SDK.Mobile;
using Android.App;

namespace DRAVEVIO.Connectivity.SDK.Droid
{
    internal class AndroidSdkSetup : MobileSdkSetup
    {
        private Activity _activity;

        public AndroidSdkSetup(Activity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// Builds a new PlatformServices instance on every call.
        /// </summary>
        internal override IPlatformServices ResolvePlatformServices()
        {
            return new PlatformServices(_activity);
        }
    }
}
