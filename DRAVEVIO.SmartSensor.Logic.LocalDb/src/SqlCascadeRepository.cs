/*
 * Stores each record together with its related child objects, using the recursive WithChildren
 * calls of SQLite-Net Extensions for reads and writes. Each operation maps between the model TData
 * and the row type TDataDb, runs inside InvokeQueryAsync, which serializes the work and wraps it
 * in a transaction, and writes then raise the Modified event on the main thread. Writes map before
 * storing and reads load children before mapping back, so nested data survives the round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
  public abstract class SqlCascadeRepository<TData, TDataDb> : SqlRepositoryBase<TData, TDataDb>, IRepository<TData, TDataDb>
      where TData : new()
      where TDataDb : new()
  {
    public virtual async Task PutAsync(TData item)
    {
      await InvokeQueryAsync(connection =>
      {
        var itemDb = item.Map<TDataDb>();
        // With recursive set to true, every related child is also written, replacing any rows that
        // share a primary key.
        connection.InsertOrReplaceWithChildren(itemDb, true);
      });

      DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
    }

    public virtual async Task PutAsync(IEnumerable<TData> items)
    {
      await InvokeQueryAsync(connection =>
      {
        var itemDb = items.Map<TDataDb>();
        connection.InsertOrReplaceAllWithChildren(itemDb, true);
      });

      DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, items);
    }

    public virtual async Task PutAfterCleanAsync(TData item)
    {
      // Clearing and inserting run as two separate guarded transactions, so another query can run
      // between them; listeners see Clear first and then Initialize.
      await CleanAsync();

      await InvokeQueryAsync(connection =>
      {
        var itemDb = item.Map<TDataDb>();
        connection.InsertWithChildren(itemDb, true);
      });

      DispatchModifyEvent(RepositoryModifyAction.Initialize, item);
    }

    public virtual async Task PutAfterCleanAsync(IEnumerable<TData> items)
    {
      await CleanAsync();

      await InvokeQueryAsync(connection =>
      {
        var itemsDb = items.Map<TDataDb>();
        connection.InsertAllWithChildren(itemsDb, true);
      });

      DispatchModifyEvent(RepositoryModifyAction.Initialize, items);
    }

    public virtual async Task DeleteByKeyAsync(object key)
    {
      var deletedItem = default(TData);
      await InvokeQueryAsync(connection =>
      {
        // The row is loaded with its children first so the recursive delete can reach them, and
        // the mapped copy is what the Remove event reports.
        var itemDb = connection.FindWithChildren<TDataDb>(key, true);
        connection.Delete(itemDb, true);
        deletedItem = itemDb.Map<TData>();
      });

      DispatchModifyEvent(RepositoryModifyAction.Remove, deletedItem);
    }

    public virtual async Task<IEnumerable<TData>> GetAllAsync()
    {
      IEnumerable<TData> result = null;

      await InvokeQueryAsync(connection =>
      {
        // A null filter returns every row, each with its children loaded recursively.
        var queryResult = connection.GetAllWithChildren<TDataDb>(
                  null,
                  true);

        result = queryResult.Map<TData>();
      });

      return result;
    }

    public virtual async Task DeleteAsync(TData item)
    {
      await InvokeQueryAsync(connection =>
      {
        var itemDb = item.Map<TDataDb>();
        // The mapped item carries no loaded children, so they are read from the database before
        // the cascading delete.
        connection.GetChildren(itemDb, true);
        connection.Delete(itemDb, true);
      });

      DispatchModifyEvent(RepositoryModifyAction.Remove, item);
    }

    public virtual async Task<TData> FindAsync(Expression<Func<TDataDb, bool>> query)
    {
      var result = default(TData);

      await InvokeQueryAsync(connection =>
      {
        var itemDb = connection
                            .Table<TDataDb>()
                            .Where(query)
                            .FirstOrDefault();
        if (itemDb != null)
        {
          connection.GetChildren(itemDb, recursive: true);
          result = itemDb.Map<TData>();
        }
      });

      return result;
    }

    public virtual async Task<IEnumerable<TData>> FindAllAsync(Expression<Func<TDataDb, bool>> query)
    {
      IEnumerable<TData> result = null;

      await InvokeQueryAsync(connection =>
      {
        var itemDb = connection
                            .Table<TDataDb>()
                            .Where(query)
                            .ToList();

        if (itemDb != null)
        {
          // Children are loaded row by row, so each match costs its own set of queries.
          itemDb
              .ForEach(i => connection.GetChildren(i, true));

          result = itemDb.Map<TData>();
        }
      });

      return result;
    }

    public virtual async Task CleanAsync()
    {
      await InvokeQueryAsync(
          connection =>
          {
            // Each row is deleted with its children rather than through DeleteAll, so child tables
            // are emptied too; this loads the whole table first.
            foreach (var item in connection.GetAllWithChildren<TDataDb>(null, true))
            {
              connection.Delete(item, true);
            }
          });

      DispatchModifyEvent(RepositoryModifyAction.Clear);
    }
  }
}
