/*
 * Starts the phone app and passes its lifecycle events to AppLogic.Current. The constructor
 * registers every page type, notifies the logic that the app was built, and then loads the XAML.
 * On start, resume and sleep, the app calls the matching AppLogic method. Through
 * NavigationManager it also tells the page at the top of the navigation stack that it is resuming
 * or pausing.
 */
using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Pages;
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
            // Pages are registered before OnConstruct, so any navigation started from it can
            // already resolve a page interface to its type.
            RegisterPages();
            // The flag tells the logic whether a notification launched the app; the logic handles
            // it from here.
            AppLogic.Current.OnConstruct(isLaunchedByNotification);
            InitializeComponent();
        }

        /// <summary>
        /// Registers every page under its page interface; NavigationManager creates a new page of
        /// the registered type for each navigation.
        /// </summary>
        private static void RegisterPages()
        {
            // A page interface missing from this list makes ProvidePage throw
            // NotSupportedException when something navigates to it.
            DependencyService.Register<IAboutPage, AboutPage>();
            DependencyService.Register<IActivateSensorPage, ActivateSensorPage>();
            DependencyService.Register<IActivationMethodSelectionPage, ActivationMethodSelectionPage>();
            DependencyService.Register<IAddAssetPage, AddAssetPage>();
            DependencyService.Register<IAddPlantPage, AddPlantPage>();
            DependencyService.Register<IAssetDashboardPage, AssetDashboardPage>();
            DependencyService.Register<IAssetListPage, AssetListPage>();
            DependencyService.Register<IBarcodeScanPage, BarcodeScanPage>();
            DependencyService.Register<IBearingDesignationPage, BearingDesignationPage>();
            DependencyService.Register<IEditNameplatePage, EditNameplatePage>();
            DependencyService.Register<IFirmwareUpdatePage, FirmwareUpdatePage>();
            DependencyService.Register<IFlipActivationPage, FlipActivationPage>();
            DependencyService.Register<IHelpPage, HelpPage>();
            DependencyService.Register<IJoinOrganizationPage, JoinOrganizationPage>();
            DependencyService.Register<IJoinOrganizationWizardPage, JoinOrganizationWizardPage>();
            DependencyService.Register<ILoginPage, LoginPage>();
            DependencyService.Register<IPictureDetailPage, PictureDetailPage>();
            DependencyService.Register<IPictureListPage, PictureListPage>();
            DependencyService.Register<IPlantLocationPage, PlantLocationPage>();
            DependencyService.Register<IProductInfoPage, ProductInfoPage>();
            DependencyService.Register<ISensorScanPage, SensorScanPage>();
            DependencyService.Register<ISettingsPage, SettingsPage>();
            DependencyService.Register<ISparePartsInformationPage, SparePartsInformationPage>();
            DependencyService.Register<ISplashLoadingPage, SplashLoadingPage>();
            DependencyService.Register<ITransferAssetPage, TransferAssetPage>();
            DependencyService.Register<ITrendDataPage, TrendDataPage>();
            DependencyService.Register<ITutorialPage, TutorialPage>();
            DependencyService.Register<IVibrationActivationPage, VibrationActivationPage>();
        }

        protected override void OnStart()
        {
            base.OnStart();
            // OnCreate runs here in OnStart, not in the constructor, and always just before
            // OnStart.
            AppLogic.Current.OnCreate();
            AppLogic.Current.OnStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
            AppLogic.Current.OnResume();
            // Current is null when the registered INavigationManager is another class. CurrentPage
            // still throws NotSupportedException unless the main page is a MasterDetailPage with a
            // NavigationPage detail.
            NavigationManager.Current?.CurrentPage?.PerformResuming();
        }

        protected override void OnSleep()
        {
            // The shared logic is told before the current page pauses; on resume the page is told
            // after the logic, the reverse order.
            AppLogic.Current.OnSleep();
            NavigationManager.Current?.CurrentPage?.PerformPausing();
            // The base call comes last, after both the logic and the page have paused.
            base.OnSleep();
        }
    }
}
