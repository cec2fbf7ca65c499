/*
 * Battery levels rising from Empty at 1 to Full at 4; 0, the default, is Unknown.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum BatteryLevel
    {
        Unknown = 0,
        Empty = 1,
        Low = 2,
        Medium = 3,
        Full = 4
    }
}
