/*
 * Code-behind for the splash and loading screen. It pairs the page with SplashLoadingViewModel
 * through the PageBase constructor and turns off back navigation. On iOS it also gives the logo a
 * fixed size.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.UI.Phone.Pages.Base;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashLoadingPage : PageBase, ISplashLoadingPage
    {
        public SplashLoadingPage()
            : base(typeof(SplashLoadingViewModel), true)
        {
            this.InitializeComponent();

            AllowBack = false;

            // Only iOS gets an explicit logo size; on other platforms the logo keeps the size set
            // in the XAML layout.
            if (Device.RuntimePlatform == Device.iOS)
            {
                logo.WidthRequest = 179;
                logo.HeightRequest = 69;
            }
        }
    }
}
