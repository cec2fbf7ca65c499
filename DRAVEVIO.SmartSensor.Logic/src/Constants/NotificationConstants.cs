/*
 * Holds the string keys for processing a notification and for carrying its data.
 */
namespace DRAVEVIO.SmartSensor.Logic.Constants
{
	public class NotificationConstants
	{
		public const string ProcessNotification = "ProcessNotification";
		public const string NotificationDataIntentKey = "NotificationDataIntentKey";
	}
}
