/*
 * Ranks asset health from Healthy at 1 to Critical at 3; 0, the default, is Undefined.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum AssetHealthStatus
    {
        Undefined = 0,
        Healthy = 1,
        Weak = 2,
        Critical = 3
    }
}
