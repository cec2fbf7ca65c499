/*
 * Lets each platform supply the file path of the SQLite database.
 */
namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Platform
{
    public interface ISqlitePlatformProvider
    {
        string GetDatabasePath();
    }
}
