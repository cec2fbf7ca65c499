/*
 * User notification request: a list of key-value properties and a template string.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class UserNotificationRequestDTO: BaseDTO
    {
        public IList<KeyValueRequestDTO> properties { get; set; }
        public string template { get; set; }
    }
}
