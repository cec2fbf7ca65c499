using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    /// <summary>
    /// TData is the app-side model and TDataDb the row type; queries are written against the row
    /// type, results come back as the app model.
    /// </summary>
    public interface IRepository<TData, TDataDb>
    {
        /// <summary>
        /// Insert or Update entity
        /// </summary>
        /// <param name="item">Entity</param>
        Task PutAsync(TData item);

        /// <summary>
        /// Insert or Update entitys
        /// </summary>
        /// <param name="items">List of entities to Insert or Update</param>
        Task PutAsync(IEnumerable<TData> items);

        /// <summary>
        /// First, cleans the the Datastore. Then, Insert or Update the entity
        /// </summary>
        /// <param name="item">Entity to insert or update.</param>
        Task PutAfterCleanAsync(TData item);

        /// <summary>
        /// First, cleans the the Datastore. Then, Insert or Update the entities
        /// </summary>
        /// <param name="items">List of entities to insert or update.</param>
        Task PutAfterCleanAsync(IEnumerable<TData> items);

        /// <summary>
        /// Retrieves all entitys of the defined type
        /// </summary>
        Task<IEnumerable<TData>> GetAllAsync();

        /// <summary>
        /// Find a entity that matches with defined query
        /// </summary>
        /// <param name="query">The query to filter datas</param>
        Task<TData> FindAsync(Expression<Func<TDataDb, bool>> query);

        /// <summary>
        /// Find a list of entities that matches with defined query
        /// </summary>
        /// <param name="query">The query to filter datas</param>
        Task<IEnumerable<TData>> FindAllAsync(Expression<Func<TDataDb, bool>> query);

        /// <summary>
        /// Clean the Datastore
        /// </summary>
        Task CleanAsync();
    }

    /// <summary>
    /// Reports what changed and which elements were affected.
    /// </summary>
    public delegate void RepositoryModifiedEventHandler<TData>(RepositoryModifyAction action, IEnumerable<TData> elements);

    /// <summary>
    /// Initialize reports the first load, AddOrUpdate follows put calls, Remove and Clear follow
    /// deletions.
    /// </summary>
    public enum RepositoryModifyAction
    {
        Initialize,
        AddOrUpdate,
        Remove,
        Clear
    }
}
