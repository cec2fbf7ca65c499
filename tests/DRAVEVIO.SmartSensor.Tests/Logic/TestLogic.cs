using System;
using System.Reflection;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Tests.LocalDb;
using DRAVEVIO.SmartSensor.Tests.Network;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Tests.Logic
{
    /// <summary>
    /// Plays the host's part for the app logic: the Xamarin.Forms platform and the local database,
    /// the platform services that DependencyManager and the jobs take from DependencyService, and
    /// the SDK; then builds the container as AppLogic does.
    /// </summary>
    internal static class TestLogic
    {
        private static readonly Lazy<bool> Initialized = new Lazy<bool>(() =>
        {
            TestDatabase.Init();
            Device.PlatformServices = new TestPlatformServices();
            DependencyService.RegisterSingleton<ILogger>(new TestLogger());
            DependencyService.RegisterSingleton<ILocalization>(new TestLocalization());
            DependencyService.RegisterSingleton<ILocalStorage>(new LocalizationTests.MemoryStorage());
            DependencyService.RegisterSingleton<IDeviceParameters>(new TestDeviceParameters());
            DependencyService.RegisterSingleton<IPlatformFeatures>(new TestPlatformFeatures());
            DependencyService.RegisterSingleton(DispatchProxy.Create<IPopupManager, NoScreenPopups>());
            TestSdk.Init();
            DependencyManager.Initialize();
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

    /// <summary>
    /// Bluetooth and location are on.
    /// </summary>
    internal class TestPlatformFeatures : IPlatformFeatures
    {
        public void OpenTimeSettings() { }
        public void CloseApplication() { }
        public bool IsBluetoothActive() => true;
        public bool ActivateBluetooth() => true;
        public bool IsLocationActive() => true;
        public bool ActivateLocation() => true;
        public bool IsVibrationActivationEnabled() => false;
    }

    /// <summary>
    /// There is no screen: a popup closes as soon as it opens.
    /// </summary>
    public class NoScreenPopups : DispatchProxy
    {
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (targetMethod.ReturnType == typeof(Task))
            {
                return Task.CompletedTask;
            }
            if (targetMethod.ReturnType == typeof(bool))
            {
                return false;
            }
            throw new NotSupportedException(targetMethod.Name);
        }
    }
}
