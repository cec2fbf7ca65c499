using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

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
            Device.PlatformServices = new TestPlatformServices();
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

    /// <summary>
    /// Runs main-thread work at once, runs timers and the animation ticker on the thread pool, gives
    /// one font size for every named size and lists the loaded assemblies; nothing else is used here.
    /// </summary>
    internal class TestPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
        public string RuntimePlatform => Device.Android;
        public void BeginInvokeOnMainThread(Action action) => action();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public Ticker CreateTicker() => new TestTicker();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => Task.Delay(interval).ContinueWith(_ => { if (callback()) StartTimer(interval, callback); });
        public void QuitApplication() => throw new NotSupportedException();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
    }

    internal class TestTicker : Ticker
    {
        private Timer _timer;

        protected override void EnableTimer() => _timer = new Timer(_ => SendSignals(16), null, 16, 16);

        protected override void DisableTimer() => _timer?.Dispose();
    }
}
