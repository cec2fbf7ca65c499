/*
 * Log sources with explicit numbers; 2 and 3 are skipped, so casting either one yields an unnamed
 * value.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum LogType
    {
        Undefined = 0,
        Backend = 1,
        Client = 4,
        Worker = 5,
        Database = 6,
        App = 7,
        Portal = 8,
        Gateway = 9,
        Ability = 10,
        ServIS = 11
    }
}
