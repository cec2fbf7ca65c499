using System;
using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Host.Platform;
using DRAVEVIO.SmartSensor.Tests.LocalDb;
using DRAVEVIO.SmartSensor.Tests.Network;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Tests.Logic
{
    /// <summary>
    /// Plays the host's part for the app logic: the Xamarin.Forms platform and the local database,
    /// the platform services that DependencyManager and the jobs take from DependencyService, a
    /// screen for the popups and pages, and the SDK; then starts the app logic as the app does.
    /// </summary>
    internal static class TestLogic
    {
        /// <summary>
        /// The popups and the pages the app shows; unanswered unless a test answers them.
        /// </summary>
        public static Screen Popups { get; private set; }

        public static Screen Pages { get; private set; }

        private static readonly Lazy<bool> Initialized = new Lazy<bool>(() =>
        {
            TestDatabase.Init();
            Forms.Init();
            DependencyService.RegisterSingleton<ILogger>(new TestLogger());
            DependencyService.RegisterSingleton<ILocalization>(new TestLocalization());
            DependencyService.RegisterSingleton<ILocalStorage>(new LocalizationTests.MemoryStorage());
            DependencyService.RegisterSingleton<IDeviceParameters>(new TestDeviceParameters());
            DependencyService.RegisterSingleton<IPlatformFeatures>(new PlatformFeatures());
            DependencyService.RegisterSingleton(Screen.Of<ICrashAnalytics>(out _));
            DependencyService.RegisterSingleton(Screen.Of<IRemoteNotification>(out _));
            DependencyService.RegisterSingleton(Screen.Of<IPopupManager>(out var popups));
            DependencyService.RegisterSingleton(Screen.Of<INavigationManager>(out var pages));
            Popups = popups;
            Pages = pages;
            Popups.Answer = Pages.Answer = null;
            TestSdk.Init();
            AppLogic.Current.OnConstruct(false);
            AppLogic.Current.OnCreate();
            return true;
        });

        public static void Init() => _ = Initialized.Value;
    }

    internal class TestDeviceParameters : IDeviceParameters
    {
        public string GetAppVersionName() => "1.0";
        public string GetAppVersionCode() => "1";
        public string GetOsVersion() => Environment.OSVersion.VersionString;
        public string GetUid() => CloudFixture.DeviceUid;
        public string GetManufacturer() => "Test";
        public string GetModel() => "Test";
        public string GetOsType() => "Android";
        public string GetAppStoreName() => "Test";
    }
}
