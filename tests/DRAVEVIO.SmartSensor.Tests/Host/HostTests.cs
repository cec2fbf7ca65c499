using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;
using DRAVEVIO.SmartSensor.Tests.Network;
using WELLATO.XForms.Controls.Contracts;
using Xamarin.Forms;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Host
{
    /// <summary>
    /// The example host's Main, as the README starts it, against the stand-in server of the cloud
    /// tests and with a fresh data folder. It runs in a load context of its own, so its
    /// Xamarin.Forms, DependencyService and app are its own and not those the other tests set up.
    /// </summary>
    [Collection("Cloud")]
    public class HostTests
    {
        private readonly HostContext _host = new HostContext();

        public HostTests(CloudFixture cloud)
        {
        }

        [Fact]
        public async Task ANewUserSeesTheSplashPageThenTheUserAgreementWithEveryServiceInPlace()
        {
            Environment.SetEnvironmentVariable("DRAVEVIO_DATA_FOLDER", Path.Combine(Path.GetTempPath(), "dravevio-host-" + Guid.NewGuid().ToString("N")));
            var main = HostType("DRAVEVIO.SmartSensor.Host.Program", "DRAVEVIO.SmartSensor.Host").GetMethod("Main");
            var running = Task.Factory.StartNew(() => main.Invoke(null, new object[] { new string[0] }), TaskCreationOptions.LongRunning);

            string page = null, popup = null;
            for (var waited = 0; popup != "UserAgreementPopup"; waited += 100)
            {
                Assert.False(running.IsCompleted, running.Exception?.ToString());
                Assert.True(waited < 30000, $"Shown: {page}, {popup}");
                await Task.Delay(100);
                dynamic app = HostType(typeof(Application)).GetProperty(nameof(Application.Current)).GetValue(null);
                page = (app?.MainPage?.Detail?.CurrentPage as object)?.GetType().Name;
                dynamic popups = HostType("Rg.Plugins.Popup.Services.PopupNavigation", "Rg.Plugins.Popup").GetProperty("Instance").GetValue(null);
                popup = popups.PopupStack.Count > 0 ? (popups.PopupStack[popups.PopupStack.Count - 1] as object).GetType().Name : null;
            }
            Assert.Equal("SplashLoadingPage", page);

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
