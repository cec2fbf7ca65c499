/*
 * Sets up the single shared SQLite async connection in the background and hands it to repositories
 * once the schema exists. InitializeDatabase creates a completion source, then on a long-running
 * task initializes the mapper, opens the connection at the platform path and creates a table for
 * each attribute-marked type in the models namespace before completing it. GetConnectionAsync
 * awaits that completion, so callers wait until the tables exist, and it throws if
 * InitializeDatabase was never called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Platform;
using SQLite;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
  public static class DatabaseHelper
  {
    private static readonly ILogger _logger = DependencyService.Get<ILogger>();

    private const string ModelNamespace = "DRAVEVIO.SmartSensor.Logic.LocalDb.Models";

    private static SQLiteAsyncConnection _connection;

    private static TaskCompletionSource<bool> _isInitializationComplete;

    public static async void InitializeDatabase()
    {
      // Created before the background task starts, so a query issued right after this call waits
      // for the tables instead of throwing.
      _isInitializationComplete = new TaskCompletionSource<bool>();

      // StartNew with an async lambda returns a task of a task, so the outer await finishes once
      // the lambda reaches its first await; readiness is signalled only through the completion
      // source.
      await Task.Factory.StartNew(async () =>
      {
        var sw = new System.Diagnostics.Stopwatch();
        sw.Start();

        DbMapper.Initialize();

        var path = DependencyService.Get<ISqlitePlatformProvider>().GetDatabasePath();
        _connection = new SQLiteAsyncConnection(path);
        await CreateTablesAsync(_connection);
        _isInitializationComplete.TrySetResult(true);

        sw.Stop();
        _logger.Log($"(DBPERFTEST) InitializeDatabase : {sw.Elapsed.TotalSeconds} secs");        
      }, TaskCreationOptions.LongRunning);
    }    

    internal static async Task<SQLiteAsyncConnection> GetConnectionAsync()
    {
      if (_isInitializationComplete == null)
      {
        throw new NotSupportedException("InitializeDatabase must be called");
      }

      await _isInitializationComplete.Task;
      return _connection;
    }

    private static async Task CreateTablesAsync(SQLiteAsyncConnection connection)
    {
      var tables = GetAllTableTypes();
      await connection.CreateTablesAsync(CreateFlags.None, tables.ToArray());
    }

    private static IEnumerable<Type> GetAllTableTypes()
    {
      // Only this assembly is scanned, and the namespace must match exactly, so types in
      // sub-namespaces of Models are not turned into tables.
      var definedTypes = typeof(DatabaseHelper).GetTypeInfo().Assembly.DefinedTypes;
      var tableTypes =
          from p in definedTypes
          where p.Namespace.Equals(ModelNamespace)
          where p.GetCustomAttributes(typeof(TableAttribute)).Any()
          select p;

      foreach (TypeInfo table in tableTypes)
      {
        yield return table.AsType();
      }
    }
  }
}
