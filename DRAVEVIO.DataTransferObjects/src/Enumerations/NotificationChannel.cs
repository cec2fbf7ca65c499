/*
 * Delivery channels: Email 1, Push 2 and Webhook 3, each set explicitly.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum NotificationChannel
    {
        Email = 1,
        Push = 2,
        Webhook = 3
    }
}
