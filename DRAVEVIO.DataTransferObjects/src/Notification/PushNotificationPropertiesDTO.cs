/*
 * Push notification settings: the list of target device IDs.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class PushNotificationPropertiesDTO
    {
        public IList<string> deviceIDs { get; set; }
    }
}
