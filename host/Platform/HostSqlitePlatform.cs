using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;

namespace DRAVEVIO.SmartSensor.Host.Platform
{
    /// <summary>
    /// The local database file in the app's data folder, as the Android project's
    /// AndroidSqlitePlatform keeps it in the app's data directory.
    /// </summary>
    public class HostSqlitePlatform : ISqlitePlatformProvider
    {
        private readonly string _path;

        public HostSqlitePlatform(string path)
        {
            _path = path;
        }

        public string GetDatabasePath() => _path;
    }
}
