/*
 * Exposes the device idiom through an IIdiomManager resolved once from the DependencyService, a
 * settable screen size, and the platform that Xamarin.Forms reports.
 */
using WELLATO.XForms.Controls.Contracts;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
    public static class Device
    {
        static IIdiomManager TargetDevice;

        static Device()
        {
            TargetDevice = DependencyService.Get<IIdiomManager>();

            // ScreenSize reads (-1, -1) until some code assigns it.
            ScreenSize = new Size(-1, -1);
        }

        public static TargetIdiom Idiom
        {
            get { return TargetDevice.GetTargetIdiom(); }
        }

        public static Size ScreenSize { get; set; }

        /// <summary>
        /// The platform the app runs on, as Xamarin.Forms reports it.
        /// </summary>
        public static TargetPlatform OS
        {
            get { return Xamarin.Forms.Device.OS; }
        }
    }
}
