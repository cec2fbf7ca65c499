/*
 * Webhook request details: an HTTP verb, a path and a headers string.
 */
namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class WebhookNotificationPropertiesDTO
    {
        public string verb { get; set; }
        public string path { get; set; }
        public string headers { get; set; }
    }
}
