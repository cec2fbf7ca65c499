/*
 * User-level notification response that adds a channel and its key-value properties. It also
 * inherits notificationChannel, so it has two channel fields.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class UserNotificationResponseDTO : NotificationBaseResponseDTO
    {
        public NotificationChannel channel { get; set; }
        public IList<NotificationChannelPropertiesDTO> channelProperties { get; set; }
    }
}
