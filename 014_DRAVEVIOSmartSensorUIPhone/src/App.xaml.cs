using DRAVEVIO.SmartSensor.Logic;
using Syncfusion.Licensing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRAVEVIO.SmartSensor.UI.Phone
{
    /// <summary>
    ///     Contains logic for Phone application.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App(bool isLaunchedByNotification)
        {
            // The licence is registered before InitializeComponent, so it is in place before any
            // page or chart is built.
            SyncfusionLicenseProvider.RegisterLicense(
                "YOUR_SYNCFUSION_LICENSE_KEY");
            AppLogic.Current.OnConstruct(isLaunchedByNotification);
            InitializeComponent();
        }

        protected override void OnStart()
        {
            base.OnStart();
            AppLogic.Current.OnCreate();
            AppLogic.Current.OnStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
            AppLogic.Current.OnResume();
            NavigationManager.Current?.CurrentPage?.PerformResuming();
        }

        protected override void OnSleep()
        {
            // The shared logic is told before the current page pauses; on resume the page is told
            // after the logic, the reverse order.
            AppLogic.Current.OnSleep();
            NavigationManager.Current?.CurrentPage?.PerformPausing();
            base.OnSleep();
        }
    }
}
