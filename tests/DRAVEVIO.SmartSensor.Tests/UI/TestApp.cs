using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Localization;
using DRAVEVIO.SmartSensor.Tests.Logic;
using DRAVEVIO.SmartSensor.Tests.Network;
using DRAVEVIO.SmartSensor.UI.Phone;
using Xamarin.Forms;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.UI
{
    /// <summary>
    /// The phone app over the app logic the tests start: the Forms application with its resources,
    /// the app's popup manager and its texts. The logic's own tests see a screen and the texts'
    /// keys instead, so these run by themselves and hand those back when they end.
    /// </summary>
    public class TestApp : IDisposable
    {
        private readonly IPopupManager _screen;
        private readonly ILocalization _keys;

        public TestApp()
        {
            Forms.Init();
            // Run by themselves, these have no cloud tests before them to hand the logic theirs.
            if (DependencyService.Get<IConnectivityManager>() == null)
            {
                DependencyService.RegisterSingleton<IConnectivityManager>(new TestConnectivity());
            }
            TestLogic.Init();
            _screen = DependencyService.Get<IPopupManager>();
            _keys = DependencyService.Get<ILocalization>();
            DependencyService.RegisterSingleton<ILocalization>(new LocalizationManager());
            DependencyService.RegisterSingleton<IPopupManager>(Popups = new PopupManager());
            Application.Current = new App(false);
        }

        public PopupManager Popups { get; }

        /// <summary>
        /// The page on top of the app's navigation, as NavigationManager shows it.
        /// </summary>
        public static Page ShownPage => ((NavigationPage)((MasterDetailPage)Application.Current.MainPage).Detail).CurrentPage;

        /// <summary>
        /// Taps the view of the given automation id within the root, as the user would.
        /// </summary>
        public static void Tap(Element root, string automationId)
        {
            var view = root.Descendants().OfType<View>().Single(v => v.AutomationId == automationId);
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
        }

        public void Dispose()
        {
            DependencyService.RegisterSingleton(_screen);
            DependencyService.RegisterSingleton(_keys);
        }
    }

    [CollectionDefinition("UI", DisableParallelization = true)]
    public class UICollection : ICollectionFixture<TestApp>
    {
    }
}
