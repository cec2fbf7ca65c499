/*
 * Provides a query runner and a change event shared by the repositories. InvokeQueryAsync uses a
 * static semaphore so only one query runs at a time across all repositories, executes the action
 * on a synchronous connection inside a transaction on a long-running task, and logs the duration.
 * The generic subclass keeps a static event for each TData type, so every repository instance for
 * that type shares listeners, and raises it on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Xamarin.Forms;


namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
  public abstract class SqlRepositoryBase<TData, TDataDb> : SqlRepositoryBase
  {
    private static event RepositoryModifiedEventHandler<TData> _modifiendEventHandler;

    protected void DispatchModifyEvent(RepositoryModifyAction action)
    {
      // Clear sends an empty array rather than null, so handlers can always enumerate the
      // elements.
      DispatchModifyEvent(action, new TData[] { });
    }

    protected void DispatchModifyEvent(RepositoryModifyAction action, TData element)
    {
      DispatchModifyEvent(action, new[] { element });
    }

    protected void DispatchModifyEvent(RepositoryModifyAction action, IEnumerable<TData> elements)
    {
      Device.BeginInvokeOnMainThread(() =>
      {
        _modifiendEventHandler?.Invoke(action, elements);
      });
    }

    public event RepositoryModifiedEventHandler<TData> Modified
    {
      add
      {
        _modifiendEventHandler += value;
      }

      remove
      {
        _modifiendEventHandler -= value;
      }
    }
  }

  public abstract class SqlRepositoryBase
  {
    private static readonly SemaphoreSlim Semaphore = new SemaphoreSlim(1);
    private static readonly ILogger _logger = DependencyService.Get<ILogger>();

    protected abstract Profile ProvideMapProfile();
    protected async Task InvokeQueryAsync(Action<SQLite.SQLiteConnection> action, [CallerMemberName] string callerName = "")
    {
      try
      {
        await Semaphore.WaitAsync();
        var sw = new Stopwatch();
        sw.Start();

        await Task.Factory.StartNew(async () =>
        {
          var connection = await DatabaseHelper.GetConnectionAsync();

          await connection.RunInTransactionAsync(conn =>
          {
            action.Invoke(conn);
          });
        }, TaskCreationOptions.LongRunning).Unwrap();

        sw.Stop();
        _logger.Log($"(DBPERFTEST) {this.GetType().Name} {callerName} : {sw.Elapsed.TotalSeconds} secs");        
      }
      finally
      {
        Semaphore.Release();
      }
    }
  }
}
