// Plain stand-ins for the phone-only services the Android project hands the app: this machine
// has no browser, mail app, vibrator, screen rotation, soft keyboard, crash-report or push
// service. What would open, send or vibrate something writes it to the console instead; the
// others do nothing. Bluetooth and location count as on (the Bluetooth stack is the Plugin.BLE
// stand-in, the position the Plugin.Geolocator one), and vibration activation as available, as on
// a phone with a vibrator: a sensor can be activated by vibrating as well as by flipping. Closing
// the app ends the host's main loop.
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using WELLATO.XForms.Controls.Contracts;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Host.Platform
{
    public class PlatformFeatures : IPlatformFeatures
    {
        public void OpenTimeSettings() => Console.WriteLine("open the time settings");
        public void CloseApplication() => Application.Current.Quit();
        public bool IsBluetoothActive() => true;
        public bool ActivateBluetooth() => true;
        public bool IsLocationActive() => true;
        public bool ActivateLocation() => true;
        public bool IsVibrationActivationEnabled() => true;
    }

    public class BrowserService : IBrowserService
    {
        public void OpenUri(string uri) => Console.WriteLine($"open {uri}");
    }

    public class EmailService : IEmailService
    {
        public void SendEmail(IEnumerable<string> emailAddresses, string subject, string message, string attachmentPath) =>
            Console.WriteLine($"e-mail to {string.Join(", ", emailAddresses)}: {subject} ({attachmentPath})");
    }

    public class VibrationService : IVibrationService
    {
        public void StartVibration() => Console.WriteLine("vibrating");
        public bool StopVibration() => true;
    }

    public class OrientationService : IOrientationService
    {
        public void SetSupportedOrientation(OrientationType orientation) { }
    }

    public class KeyboardService : IForceKeyboardDismissService
    {
        public void DismissKeyboard() { }
    }

    public class CrashAnalytics : ICrashAnalytics
    {
        public void Initialize(HostingLocation hostingLocation) { }
    }

    public class RemoteNotification : IRemoteNotification
    {
        public void Register(string notificationTag) { }
        public void Unregister() { }
    }

    public class IdiomManager : IIdiomManager
    {
        public TargetIdiom GetTargetIdiom() => TargetIdiom.Phone;
    }
}
