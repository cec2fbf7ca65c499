/*
 * Turns each incoming Firebase data message into a system notification. Tapping the notification
 * opens MainActivity with the message serialized as an intent extra. OnMessageReceived parses the
 * payload and builds the notification through CreateNotificationBuilder and CreatePendingIntent.
 * On Android 8.0 and later it also registers a channel. It then posts the notification under the
 * payload's Id and passes silently processable messages on for further processing. Malformed
 * payloads are logged and dropped, and any exception is caught and logged.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Firebase.Messaging;
using Newtonsoft.Json;
using System;

namespace DRAVEVIO.SmartSensor.Apps.Droid.NotificationService
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FirebaseMessagingService : Firebase.Messaging.FirebaseMessagingService
    {
        // The same string serves as both the channel id and the channel name shown to the user.
        private const string NotificationChannelId = "default";
        public override void OnMessageReceived(RemoteMessage remoteMessage)
        {
            base.OnMessageReceived(remoteMessage);

            try
            {
                // Build returns null when the data map lacks the expected format; in that case no
                // notification is shown.
                var notificationData = NotificationData.Build(remoteMessage.Data);
                if (notificationData == null)
                {
                    Console.WriteLine("Incorrect format for push notification data");
                    return;
                }

                var notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
                var notificationBuilder = CreateNotificationBuilder(notificationData);

                // From API 26, notifications need a channel. Creating a channel with an existing
                // id does not duplicate it, so doing this for every message is harmless.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    var channel = new NotificationChannel(NotificationChannelId, NotificationChannelId, NotificationImportance.Default);
                    channel.LockscreenVisibility = NotificationVisibility.Private;
                    notificationManager.CreateNotificationChannel(channel);
                    notificationBuilder.SetChannelId(NotificationChannelId);
                }

                var notification = notificationBuilder.Build();
                // A payload reusing an Id replaces the notification already shown under that Id.
                notificationManager.Notify(notificationData.Id, notification);

                // Processing runs after the notification is posted, so the user sees it in both
                // cases.
                if (notificationData.IsSilentlyProcessable)
                {
                    NotificationUtils.RequestNotificationProcess(this, notificationData);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error extracting message: " + ex);
            }
        }

        NotificationCompat.Builder CreateNotificationBuilder(NotificationData notificationData)
        {
            var pendingIntent = CreatePendingIntent(notificationData);

            return new NotificationCompat.Builder(this)
                .SetContentTitle(notificationData.Title)
                .SetAutoCancel(true)
                .SetVisibility(NotificationCompat.VisibilityPublic)
                .SetCategory(NotificationCompat.CategoryCall)
                .SetSmallIcon(Resource.Drawable.DRAVEVIO_Notification_Logo)
                .SetContentIntent(pendingIntent)
                .SetContentText(notificationData.Message)
                .SetStyle(new NotificationCompat.BigTextStyle().BigText(notificationData.Message));
        }

        PendingIntent CreatePendingIntent(NotificationData notificationData)
        {
            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.NewTask);
            intent.PutExtra(Logic.Constants.IntentParams.NotificationDataIntentKey, JsonConvert.SerializeObject(notificationData));
            // The tick count gives each call a different request code. Each notification therefore
            // keeps its own pending intent with its own extras, instead of flag 0 handing back an
            // earlier matching one.
            return PendingIntent.GetActivity(this, (int)DateTime.UtcNow.Ticks, intent, 0);
        }
    }
}
