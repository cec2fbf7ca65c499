/*
 * Lists the lowercase or camel-case field names of a notification payload, where the message text
 * sits under body.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Constants.Network
{
    public static class NotificationPropertyConstants
    {
        public const string NotificationTitle = "title";
        public const string NotificationMessage = "body";
        public const string NotificationType = "type";
        public const string NotificationAssetId = "assetID";
        public const string NotificationUserId = "userID";
    }
}
