/*
 * Common notification response fields: the type enum and its name, a description and the channel
 * enum. NotificationResponseDTO and UserNotificationResponseDTO both extend it.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class NotificationBaseResponseDTO: BaseDTO
    {
        public NotificationType notificationType { get; set; }
        public string notificationTypeName { get; set; }
        public string notificationDescription { get; set; }
        public NotificationChannel notificationChannel { get; set; }
    }
}
