/*
 * Persists change log entries by turning their arbitrary Parameter object into two JSON strings,
 * one naming its runtime type and one holding its value, so it can be rebuilt with that type on
 * read.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class ChangeLogRepository : SqlRepository<ChangeLog, ChangeLogDb>
    {
        public override async Task PutAsync(ChangeLog item)
        {
            await InvokeQueryAsync(connection => {
                ChangeLogDb itemDb = MapUtils.Map<ChangeLogDb>(item);

                // InsertOrReplace writes the row, and its Id is then copied back to the caller's
                // item so the dispatched event and later calls see the stored key.
                connection.InsertOrReplace(itemDb);

                item.Id = itemDb.Id;

            }, nameof(PutAsync));
            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
        }

        protected override Profile ProvideMapProfile()
        {
            return new ChangeLogMapProfile();
        }
    }

    class ChangeLogConverter : ITypeConverter<ChangeLog, ChangeLogDb>, ITypeConverter<ChangeLogDb, ChangeLog>
    {
        public ChangeLogDb Convert(ChangeLog source, ChangeLogDb destination, ResolutionContext context)
        {
            ChangeLogDb dest = new ChangeLogDb
            {
                Id = source.Id,
                EntityId = source.EntityId,
                Method = source.Method,
                Type = source.Type
            };
            if (source.Parameter != null)
            {
                // The runtime type, not the declared one, is recorded so that a subclass comes
                // back as that subclass. A null Parameter leaves both columns unset.
                dest.ParameterType = JsonConvert.SerializeObject(source.Parameter.GetType());
                dest.Parameter = JsonConvert.SerializeObject(source.Parameter);
            }
            return dest;
        }

        public ChangeLog Convert(ChangeLogDb source, ChangeLog destination, ResolutionContext context)
        {
            ChangeLog dest = new ChangeLog
            {
                Id = source.Id,
                EntityId = source.EntityId,
                Method = source.Method,
                Type = source.Type
            };
            // If the row has no parameter, or either string cannot be deserialized, the exception
            // is swallowed and Parameter stays unset while the other fields are still returned.
            try
            {
                Type parType = JsonConvert.DeserializeObject<Type>(source.ParameterType);
                dest.Parameter = JsonConvert.DeserializeObject(source.Parameter, parType);
            }
            catch (Exception)
            {

            }
            return dest;
        }
    }
}
