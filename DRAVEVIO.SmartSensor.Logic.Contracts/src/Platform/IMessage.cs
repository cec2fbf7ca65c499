/*
 * Platform alerts with a long and a short display variant.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IMessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}
