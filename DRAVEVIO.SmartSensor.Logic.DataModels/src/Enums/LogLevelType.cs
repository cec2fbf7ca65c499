/*
 * Log levels from Error at 1 to Debug at 4; 0, the default, is Undefined.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum LogLevelType
    {
        Undefined = 0,
        Error = 1,
        Warning = 2,
        Info = 3,
        Debug = 4
    }
}
