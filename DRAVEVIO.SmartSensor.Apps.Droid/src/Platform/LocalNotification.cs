/*
 * Shows and dismisses local notifications keyed by a string identifier. Tapping one brings
 * MainActivity forward with the identifier in the LocalNotification extra. Both methods derive the
 * numeric notification id from the identifier's hash, so a dismiss cancels an earlier show made
 * with an equal string.
 */
using DRAVEVIO.SmartSensor.Apps.Droid.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using Android.App;
using Android.Content;
using Android.Support.V4.App;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class LocalNotification : ILocalNotification
    {
        readonly Context _context;
        readonly NotificationManager _notificationManager;


        public LocalNotification()
        {

            // The application context is used, so this instance does not hold on to an activity.
            _context = Application.Context;
            _notificationManager = (NotificationManager)_context.GetSystemService(Context.NotificationService);
        }

        public void ShowNotification(string title, string content, string identifier)
        {
            var notificationBuilder = new NotificationCompat.Builder(_context)
                .SetSmallIcon(Resource.Drawable.DRAVEVIO_Logo)
                .SetContentTitle(title)
                .SetContentText(content)
                .SetAutoCancel(true);

            var resultIntent = new Intent(_context, typeof(MainActivity));
            // If MainActivity is already running, SingleTop with ClearTop reuses it at the top of
            // the task instead of stacking a new instance.
            resultIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            resultIntent.PutExtra(IntentParams.LocalNotification, identifier);

            var stackBuilder = TaskStackBuilder.Create(_context);
            // Adds MainActivity's declared parent activities beneath it, so Back works after a
            // launch from the notification.
            stackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(MainActivity)));
            stackBuilder.AddNextIntent(resultIntent);

            const PendingIntentFlags pendingIntentflag = PendingIntentFlags.UpdateCurrent;
            // Request code 0 with UpdateCurrent keeps a single pending intent, and each call
            // overwrites its extra with the latest identifier.
            var resultPendingIntent = stackBuilder.GetPendingIntent(0, pendingIntentflag);

            notificationBuilder.SetContentIntent(resultPendingIntent);

            _notificationManager.Notify(identifier.GetHashCode(), notificationBuilder.Build());
        }

        public void DismissNotification(string identifier)
        {
            _notificationManager.Cancel(identifier.GetHashCode());
        }
    }
}
