/*
 * Handles Firebase instance ID token refreshes by storing a changed token in local storage and
 * then registering for notifications again.
 */
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Android.App;
using Firebase.Iid;
using System;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Apps.Droid.NotificationService
{
	[Service]
	[IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
	public class FirebaseInstanceIdService : Firebase.Iid.FirebaseInstanceIdService
	{
		public override void OnTokenRefresh()
		{
			var refreshedToken = FirebaseInstanceId.Instance.Token;
			Console.WriteLine("Token received: " + refreshedToken);
			var localStorage = DependencyService.Get<ILocalStorage>();

			// A refreshed token that equals the stored one causes neither a store nor a
			// registration.
			if (refreshedToken != localStorage.GetData<string>(StorageKeys.Notifications.DeviceToken))
			{
				localStorage.PutData(StorageKeys.Notifications.DeviceToken, refreshedToken);
                NotificationUtils.Register();
			}
		}
	}
}
