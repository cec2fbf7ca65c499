/*
 * Maps TData to a single table of TDataDb rows using plain SQLite-Net calls, ignoring related
 * objects. Every method runs its work through InvokeQueryAsync, and writes then raise the Modified
 * event with the items involved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using SQLite;
using Xamarin.Forms;


namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
  public abstract class SqlRepository<TData, TDataDb> : SqlRepositoryBase<TData, TDataDb>, IRepository<TData, TDataDb>
      where TData : new()
      where TDataDb : new()
  {
    public virtual async Task PutAsync(TData item)
    {
      await InvokeQueryAsync(connection =>
      {
        var itemsDb = item.Map<TDataDb>();
        connection.InsertOrReplace(itemsDb);
      });

      DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
    }

    public async Task PutAsync(IEnumerable<TData> items)
    {
      await InvokeQueryAsync(connection =>
      {
        var itemsDb = items.Map<TDataDb>();
        // The "OR REPLACE" extra turns the batch into upserts, and the trailing true asks the
        // library to wrap the batch in a transaction.
        connection.InsertAll(itemsDb, "OR REPLACE", true);
      });

      DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, items);
    }

    public async Task PutAfterCleanAsync(TData item)
    {
      // Clear and insert run as two guarded transactions, so listeners receive Clear first and
      // then Initialize.
      await CleanAsync();

      await InvokeQueryAsync(connection =>
      {
        var itemDb = item.Map<TDataDb>();
        connection.Insert(itemDb);
      });
      DispatchModifyEvent(RepositoryModifyAction.Initialize, item);
    }

    public async Task PutAfterCleanAsync(IEnumerable<TData> items)
    {
      await CleanAsync();

      await InvokeQueryAsync(connection =>
      {
        var itemsDb = items.Map<TDataDb>();
        // Plain InsertAll fails on a duplicate key, which after the clean can only come from two
        // items in the same batch sharing one.
        connection.InsertAll(itemsDb, true);
      });
      DispatchModifyEvent(RepositoryModifyAction.Initialize, items);
    }

    public async Task DeleteByKeyAsync(object key)
    {
      var deletedItem = default(TData);
      await InvokeQueryAsync(connection =>
      {
        // Find returns the row with that primary key, or null when none matches.
        var itemDb = connection.Find<TDataDb>(key);
        connection.Delete(itemDb);
        deletedItem = itemDb.Map<TData>();
      });

      DispatchModifyEvent(RepositoryModifyAction.Remove, deletedItem);
    }

    public async Task<IEnumerable<TData>> GetAllAsync()
    {
      IEnumerable<TData> result = null;

      await InvokeQueryAsync(connection =>
      {
        // Map turns the table query into a List while still inside the transaction, so the whole
        // table is read before the connection is released.
        result = connection.Table<TDataDb>().Map<TData>();
      });

      return result;
    }

    public async Task DeleteAsync(TData item)
    {
      await InvokeQueryAsync(connection =>
      {
        var itemDb = item.Map<TDataDb>();
        connection.Delete(itemDb);
      });

      DispatchModifyEvent(RepositoryModifyAction.Remove, item);
    }

    public async Task<TData> FindAsync(Expression<Func<TDataDb, bool>> query)
    {
      var result = default(TData);

      await InvokeQueryAsync(connection =>
      {
        var itemDb = connection
                            .Table<TDataDb>()
                            .Where(query)
                            .FirstOrDefault();
        result = itemDb.Map<TData>();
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
                            .Where(query);

        result = itemDb.Map<TData>();
      });

      return result;
    }

    public async Task CleanAsync()
    {
      await InvokeQueryAsync(connection =>
            {
              // DeleteAll empties only this table; rows in related tables stay.
              connection.DeleteAll<TDataDb>();

      });

      DispatchModifyEvent(RepositoryModifyAction.Clear);
    }
  }
}
