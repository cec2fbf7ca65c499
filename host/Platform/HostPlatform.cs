using System.IO;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;
using PCLStorage;
using WELLATO.XForms.Controls.Contracts;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Host.Platform
{
    /// <summary>
    /// The platform services the phone's host hands to the app, registered with DependencyService
    /// for this machine. The app's data (database, local storage, logs) sits in the app's local
    /// storage folder (PCLStorage; the README gives its setting).
    /// </summary>
    public static class HostPlatform
    {
        public static void Register()
        {
            var dataFolder = FileSystem.Current.LocalStorage.Path;
            DependencyService.RegisterSingleton<ISqlitePlatformProvider>(new HostSqlitePlatform(Path.Combine(dataFolder, "dravevio.db")));
            DependencyService.RegisterSingleton<ILocalStorage>(new FileLocalStorage(Path.Combine(dataFolder, "local-storage.json")));
            DependencyService.RegisterSingleton<IDeviceParameters>(new HostDeviceParameters());
            DependencyService.RegisterSingleton<IPlatformFeatures>(new PlatformFeatures());
            DependencyService.RegisterSingleton<IBrowserService>(new BrowserService());
            DependencyService.RegisterSingleton<IEmailService>(new EmailService());
            DependencyService.RegisterSingleton<IVibrationService>(new VibrationService());
            DependencyService.RegisterSingleton<IOrientationService>(new OrientationService());
            DependencyService.RegisterSingleton<IForceKeyboardDismissService>(new KeyboardService());
            DependencyService.RegisterSingleton<ICrashAnalytics>(new CrashAnalytics());
            DependencyService.RegisterSingleton<IRemoteNotification>(new RemoteNotification());
            DependencyService.RegisterSingleton<IIdiomManager>(new IdiomManager());
        }
    }
}
