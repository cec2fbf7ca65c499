/*
 * One notification item: a channel enum, the content, and property objects for email, push and
 * webhook. Nothing in the type links the channel to which property object is set.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class NotificationItemDTO: BaseDTO
    {
        public NotificationChannel channel { get; set; }
        public string content { get; set; }
        public EmailNotificationPropertiesDTO emailProperties { get; set; }
        public PushNotificationPropertiesDTO pushProperties { get; set; }
        public WebhookNotificationPropertiesDTO webhookProperties { get; set; }
    }
}
