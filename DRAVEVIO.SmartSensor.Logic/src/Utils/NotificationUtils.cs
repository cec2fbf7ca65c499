using System;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
   /// <summary>
   ///    NotificationUtils is a utility class used for
   ///    receiving, processing & handling push notification.
   /// </summary>
   public static class NotificationUtils
   {
      /// <summary>
      /// Each dependency is resolved on first use rather than at type initialization, so touching
      /// this class before the dependency container is set up does not fail.
      /// </summary>
      private static readonly Lazy<IRemoteNotification> _remoteNotification =
         CreateLazyInstance<IRemoteNotification>();

      private static readonly Lazy<ISessionStore> _sessionStore = CreateLazyInstance<ISessionStore>();

      private static readonly Lazy<INavigationManager> _navigation = CreateLazyInstance<INavigationManager>();

      private static readonly Lazy<IApiInvoker> _apiInvoker = CreateLazyInstance<IApiInvoker>();

      /// <summary>
      /// RequestNotificationProcess received the request to process the notifications. This
      /// will be called from IRemoteNotification.
      /// </summary>
      /// <param name="sender">sender object, can be of a sensor or an user</param>
      /// <param name="notificationData">Notification data received</param>
      public static async void RequestNotificationProcess(object sender, NotificationData notificationData)
      {
         //if the app is in background, the app will not initiate object graph, so we need to
         //wait for this initialization process to be complete
         if (!notificationData.IsSilentlyProcessable)
         {
            // Polls every 25 ms with no upper bound until the splash page has handed over to the
            // asset list, which replaces the whole stack; signed out it never does, and the
            // notification is not processed.
            while (!AppLogic.Current.IsSplashHandedOver)
               await System.Threading.Tasks.Task.Delay(25);
         }

         // Silently processable notifications skip the wait and run even before the splash page has
         // handed over.
         await ProcessNotificationAsync(notificationData);
      }

      public static void Register()
      {
         var hostLocation = Configuration.HostLocation;
         // Push registration only happens for cloud hosting; any other host location leaves
         // registration untouched.
         if (hostLocation == HostingLocation.Global)
         {
            var deviceUid = DeviceParameterUtils.GetDeviceUid();
            var userId = _sessionStore.Value.AuthSession?.UserId;

            // Registration needs both a device id and a signed-in user, because the tag is built
            // from both, for example "abc_42".
            if (!string.IsNullOrEmpty(deviceUid) && userId != null)
            {
               var tag = $"{deviceUid}_{userId}";
               _remoteNotification.Value.Register(tag);
            }
         }
      }

      public static void Unregister()
      {
         var hostLocation = Configuration.HostLocation;
         if (hostLocation == HostingLocation.Global)
            _remoteNotification.Value.Unregister();
      }

      private static async System.Threading.Tasks.Task ProcessNotificationAsync(NotificationData notificationData)
      {
         // Notifications that arrive with no signed-in session are dropped, including deactivation
         // notices.
         if (_sessionStore.Value.AuthSession == null)
            return;

         switch (notificationData.Type)
         {
            case NotificationType.UserOrganizationChange:
               // Clearing the session here signs out the deactivated user on this device.
               _sessionStore.Value.AuthSession = null;
               break;
            case NotificationType.LoadMeasurementsAlert:
            case NotificationType.LoadMeasurementsAlarm:
            case NotificationType.LoadMeasurementsReminder:
               //Check the asset is available or not, if yes, navigate to the asset dashboard
               var asset = await new AssetRepository().GetAssetById(notificationData.AssetId);
               // An asset missing from the local repository means no navigation happens for the
               // alert.
               if (asset != null)
               {
                  // The image is loaded before navigation so the dashboard opens with the picture
                  // already set.
                  asset.AssetImageSource = await PictureUtils.GetAssetImageAsync(_apiInvoker.Value, asset);
                  await _navigation.Value.GoPageAsync<IAssetDashboardPage>(
                     new AssetDashboardParameters(asset, false), null);
               }

               break;
         }

         return;
      }

      private static Lazy<T> CreateLazyInstance<T>()
      {
         return new Lazy<T>(() => DependencyManager.Resolve<T>());
      }
   }
}
