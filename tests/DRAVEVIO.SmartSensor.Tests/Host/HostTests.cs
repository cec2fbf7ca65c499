using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;
using DRAVEVIO.SmartSensor.Tests.Network;
using Newtonsoft.Json;
using WELLATO.XForms.Controls.Contracts;
using Xamarin.Forms;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Host
{
    /// <summary>
    /// The example host's Main, as the README starts it, against the stand-in server of the cloud
    /// tests and with a data folder of its own. It runs in a load context of its own, so its
    /// Xamarin.Forms, DependencyService and app are its own and not those the other tests set up.
    /// </summary>
    [Collection("Cloud")]
    public class HostTests
    {
        private readonly CloudFixture _cloud;
        private HostContext _host;

        public HostTests(CloudFixture cloud)
        {
            _cloud = cloud;
        }

        [Fact]
        public async Task ANewUserSeesTheSplashPageThenTheUserAgreementWithEveryServiceInPlace()
        {
            Environment.SetEnvironmentVariable("DRAVEVIO_DATA_FOLDER", Path.Combine(Path.GetTempPath(), "dravevio-host-" + Guid.NewGuid().ToString("N")));
            var (pages, running) = await StartAsync(new string[0], (page, popup) => popup == "UserAgreementPopup");
            Assert.Equal(new[] { "SplashLoadingPage" }, pages);

            var get = HostType(typeof(DependencyService)).GetMethods().Single(m => m.Name == nameof(DependencyService.Get) && m.IsGenericMethod);
            var resolve = HostType(typeof(DependencyManager)).GetMethod(nameof(DependencyManager.Resolve));
            foreach (var service in new[]
            {
                typeof(ILocalization), typeof(IPopupManager), typeof(ILocalStorage), typeof(IDeviceParameters), typeof(IRemoteNotification),
                typeof(INavigationManager), typeof(IConnectivityManager), typeof(ILogger)
            })
            {
                Assert.True(resolve.MakeGenericMethod(HostType(service)).Invoke(null, null) != null, service.Name);
            }
            foreach (var service in new[]
            {
                typeof(ISqlitePlatformProvider), typeof(IPlatformFeatures), typeof(IBrowserService), typeof(IEmailService), typeof(IVibrationService),
                typeof(IOrientationService), typeof(IForceKeyboardDismissService), typeof(ICrashAnalytics), typeof(IIdiomManager)
            })
            {
                Assert.True(get.MakeGenericMethod(HostType(service)).Invoke(null, new object[] { DependencyFetchTarget.GlobalInstance }) != null, service.Name);
            }

            await QuitAsync(running);
        }

        [Fact]
        public async Task ASignedInUserStartedByAnAlarmsNotificationSeesTheSplashPageThenItsAssetsDashboardOverTheAssetList()
        {
            var dataFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dravevio-host-" + Guid.NewGuid().ToString("N"))).FullName;
            Environment.SetEnvironmentVariable("DRAVEVIO_DATA_FOLDER", dataFolder);
            Assert.Null(await _cloud.LoginAsync());
            // Signed in, with the start-up choices made; a start of its own syncs the assets into the
            // local database, where the notification's asset is looked up.
            File.WriteAllText(Path.Combine(dataFolder, "local-storage.json"), JsonConvert.SerializeObject(new
            {
                _cloud.Session.AuthSession, AcceptUserAgreement = true, PreferredLanguage = "en", UserSawChinaLaw = true, UserSawTutorial = true
            }));
            var (_, running) = await StartAsync(new string[0], (page, popup) => page?.GetType().Name == "AssetListPage" && page.BindingContext.Assets.Count > 0);
            await QuitAsync(running);

            // The notification's data as FirebaseMessagingService builds it and puts it in the intent.
            var alarm = NotificationData.Build(new Dictionary<string, string> { ["type"] = "3", ["assetID"] = "1", ["userID"] = "1" });
            dynamic dashboard = null;
            (var pages, running) = await StartAsync(new[] { JsonConvert.SerializeObject(alarm) }, (page, popup) => (dashboard = page)?.GetType().Name == "AssetDashboardPage");
            Assert.Equal("SplashLoadingPage", pages[0]);
            Assert.Equal(1, (int)dashboard.BindingContext.SelectedAsset.AssetID);
            // The splash page has handed over: the dashboard stays on top of the asset list.
            await Task.Delay(TimeSpan.FromSeconds(2));
            Assert.Equal(new[] { "AssetListPage", "AssetDashboardPage" }, Stack());
            dashboard.SendBackButtonPressed();
            await Logic.ViewModelTests.Eventually(() => Stack().SequenceEqual(new[] { "AssetListPage" }));
            await QuitAsync(running);
        }

        /// <summary>
        /// The pages of the app's navigation, from its root to the page on top.
        /// </summary>
        private List<string> Stack()
        {
            dynamic app = HostType(typeof(Application)).GetProperty(nameof(Application.Current)).GetValue(null);
            object navigation = app.MainPage.Detail.Navigation;
            var stack = (IEnumerable<object>)HostType(typeof(INavigation)).GetProperty(nameof(INavigation.NavigationStack)).GetValue(navigation);
            return stack.Select(p => p.GetType().Name).ToList();
        }

        /// <summary>
        /// Runs the host's Main with the arguments in a load context of its own until it shows what
        /// the condition looks for (the current page, the popup on top); gives the pages it showed.
        /// </summary>
        private async Task<(List<string> Pages, Task Running)> StartAsync(string[] args, Func<dynamic, string, bool> shows)
        {
            _host = new HostContext();
            var main = HostType("DRAVEVIO.SmartSensor.Host.Program", "DRAVEVIO.SmartSensor.Host").GetMethod("Main");
            var running = Task.Factory.StartNew(() => main.Invoke(null, new object[] { args }), TaskCreationOptions.LongRunning);
            var pages = new List<string>();
            for (var until = DateTime.UtcNow.AddSeconds(30); ;)
            {
                Assert.False(running.IsCompleted, running.Exception?.ToString());
                await Task.Delay(10);
                dynamic app = HostType(typeof(Application)).GetProperty(nameof(Application.Current)).GetValue(null);
                var page = (object)app?.MainPage?.Detail?.CurrentPage;
                dynamic popups = HostType("Rg.Plugins.Popup.Services.PopupNavigation", "Rg.Plugins.Popup").GetProperty("Instance").GetValue(null);
                var popup = popups.PopupStack.Count > 0 ? (popups.PopupStack[popups.PopupStack.Count - 1] as object).GetType().Name : null;
                if (page != null && page.GetType().Name != pages.LastOrDefault())
                {
                    pages.Add(page.GetType().Name);
                }
                Assert.True(DateTime.UtcNow < until, $"Shown: {string.Join(", ", pages)}, {popup}");
                if (shows(page, popup))
                {
                    return (pages, running);
                }
            }
        }

        private async Task QuitAsync(Task running)
        {
            HostType("Xamarin.Forms.Forms", "Xamarin.Forms.Platform.Android").GetMethod("Quit").Invoke(null, null);
            await running.WaitAsync(TimeSpan.FromSeconds(30));
        }

        private Type HostType(Type type) => HostType(type.FullName, type.Assembly.GetName().Name);

        private Type HostType(string type, string assembly) => _host.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(type, true);

        /// <summary>
        /// Loads the program's own assemblies afresh from the test's folder; the framework's are shared.
        /// </summary>
        private class HostContext : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}
