using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;
using SQLite;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Tests.LocalDb
{
    /// <summary>
    /// Plays the host's part for the local database: the Xamarin.Forms platform services, a logger
    /// and a database file in a temp folder, then starts the database as AppLogic.OnCreate does.
    /// </summary>
    internal class TestDatabase : ISqlitePlatformProvider
    {
        public static readonly string FilePath =
            Path.Combine(Path.GetTempPath(), "dravevio-tests-" + Guid.NewGuid().ToString("N"), "dravevio.db");

        static TestDatabase()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            Forms.Init();
            DependencyService.Register<ILogger, Network.TestLogger>();
            DependencyService.Register<ISqlitePlatformProvider, TestDatabase>();
            DatabaseHelper.InitializeDatabase();
        }

        /// <summary>
        /// Starts the database once for all tests.
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>
        /// Reads the rows of a table straight from the file.
        /// </summary>
        public static List<T> Rows<T>() where T : new()
        {
            using (var connection = new SQLiteConnection(FilePath))
            {
                return connection.Table<T>().ToList();
            }
        }

        public string GetDatabasePath() => FilePath;
    }
}
