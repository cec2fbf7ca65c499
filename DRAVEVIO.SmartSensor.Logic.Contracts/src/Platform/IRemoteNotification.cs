/*
 * Registers remote notifications under a tag and can unregister them again.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IRemoteNotification
    {
        void Register(string notificationTag);

        void Unregister();
    }
}
