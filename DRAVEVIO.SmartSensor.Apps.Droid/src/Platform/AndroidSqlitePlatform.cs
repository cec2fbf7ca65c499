/*
 * Supplies the SQLite layer with the database file path: dravevio.db in the app's private data
 * directory.
 */
using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;
using Android.App;
using System.IO;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class AndroidSqlitePlatform : ISqlitePlatformProvider
    {
        public string GetDatabasePath()
        {
            return Path.Combine(Application.Context.ApplicationInfo.DataDir, "dravevio.db");
        }
    }
}
