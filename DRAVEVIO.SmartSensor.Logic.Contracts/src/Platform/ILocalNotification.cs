/*
 * Shows and dismisses local notifications, each addressed by a caller-supplied string identifier.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface ILocalNotification
    {
        void ShowNotification(string title, string content, string identifier);

        void DismissNotification(string identifier);
    }
}
