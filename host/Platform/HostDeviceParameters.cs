using System;
using System.Runtime.InteropServices;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.UI.Phone;

namespace DRAVEVIO.SmartSensor.Host.Platform
{
    /// <summary>
    /// This machine as the app's device: the app's version is the phone UI's assembly version,
    /// the device is this machine, and it is an Android one, as the host plays the Android
    /// project's part.
    /// </summary>
    public class HostDeviceParameters : IDeviceParameters
    {
        private static readonly Version AppVersion = typeof(App).Assembly.GetName().Version;

        public string GetAppVersionName() => AppVersion.ToString(3);
        public string GetAppVersionCode() => AppVersion.Major.ToString();
        public string GetOsVersion() => RuntimeInformation.OSDescription;
        public string GetUid() => Environment.MachineName;
        public string GetManufacturer() => "Host";
        public string GetModel() => Environment.MachineName;
        public string GetOsType() => "Android";
        public string GetAppStoreName() => "DRAVEVIO SmartSensor";
    }
}
