/*
 * A string key-value pair that describes one channel property.
 */
namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class NotificationChannelPropertiesDTO
    {
        public string propertyKey { get; set; }
        public string propertyValue { get; set; }
    }
}
