/*
 * Holds the intent extra key that carries a local notification's identifier.
 */
namespace DRAVEVIO.SmartSensor.Apps.Droid.Constants
{
    public static class IntentParams
    {
        public const string LocalNotification = "LocalNotification";
    }
}
