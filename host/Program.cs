using System;
using DRAVEVIO.SmartSensor.Host.Platform;
using DRAVEVIO.SmartSensor.Host.Sdk;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.UI.Phone;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Host
{
    /// <summary>
    /// Starts the app on this machine as the Android project's MainActivity does on a phone: the
    /// Xamarin.Forms platform, the platform services, the SDK, then the app, whose main thread
    /// runs here until the app is closed (or Ctrl+C). Nothing is drawn: each page or popup the app
    /// shows is written to the console. A notification's data (JSON), which FirebaseMessagingService
    /// puts in the intent that starts MainActivity, is the first argument here.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Forms.Init();
            HostPlatform.Register();
            ConnectivitySdk.Init();
            var notification = args.Length > 0 ? JsonConvert.DeserializeObject<NotificationData>(args[0]) : null;
            var app = new App(notification != null);
            if (notification != null)
            {
                NotificationUtils.RequestNotificationProcess(app, notification);
            }
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                app.Quit();
            };
            string page = null, popup = "none";
            Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
            {
                var popups = PopupNavigation.Instance.PopupStack;
                var shownPopup = popups.Count > 0 ? popups[popups.Count - 1].GetType().Name : "none";
                var shownPage = ((app.MainPage as MasterDetailPage)?.Detail as NavigationPage)?.CurrentPage?.GetType().Name;
                if (shownPage != page)
                {
                    Console.WriteLine($"page {page = shownPage}");
                }
                if (shownPopup != popup)
                {
                    Console.WriteLine($"popup {popup = shownPopup}");
                }
                return true;
            });
            app.SendStart();
            Forms.Run();
            app.SendSleep();
        }
    }
}
