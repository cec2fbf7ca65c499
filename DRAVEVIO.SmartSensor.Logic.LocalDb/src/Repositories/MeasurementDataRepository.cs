/*
 * Stores measurement records with their trend entries and reads back the newest trend value for an
 * asset. PutAsync writes the parent MeasurementDataDb and each trend row with InsertOrReplace,
 * links the trend rows through the parent's UniqueID, and then raises a modify event.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class MeasurementDataRepository : SqlCascadeRepository<MeasurementData, MeasurementDataDb>
    {
        public async Task<MeasurementTrendData> GetLastMeasurementDataAsync(string assetUniqueID)
        {
            MeasurementTrendData result = null;
            await InvokeQueryAsync(connection =>
            {
                // Only the asset's most recent measurement by MeasurementTakenOn is used, and its
                // newest trend entry by MeasurementCreatedOn is returned, so older measurements
                // are never searched. The result stays null when the asset has no measurement or
                // that measurement has no trend data.
                var dbItem = connection.Table<MeasurementDataDb>().OrderByDescending(p => p.MeasurementTakenOn)
                    .FirstOrDefault(p => p.AssetUniqueID == assetUniqueID);
                if (dbItem != null)
                {
                    // Loads TrendData recursively, because the Table query returns the row without
                    // its children.
                    connection.GetChildren<MeasurementDataDb>(dbItem, true);
                    result = dbItem?.TrendData?.OrderByDescending(m => m.MeasurementCreatedOn).FirstOrDefault()?.Map<MeasurementTrendData>();
                }
            }, nameof(GetLastMeasurementDataAsync));

            return result;
        }

        public override async Task PutAsync(MeasurementData item)
        {
            await InvokeQueryAsync(connection =>
            {
                var dbItem = item.Map<MeasurementDataDb>();
                connection.InsertOrReplace(dbItem);
                dbItem.TrendData?.Foreach(p =>
                {
                    p.MeasurementDataUniqueId = dbItem.UniqueID;
                    connection.InsertOrReplace(p);
                });
            }, nameof(PutAsync));

            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
        }

        protected override Profile ProvideMapProfile() => new MeasurementLocalMapProfile();
    }

    internal class MeasurementLocalMapProfile : Profile
    {
        public MeasurementLocalMapProfile()
        {
            this.CreateMapExt<MeasurementData, MeasurementDataDb>();

            this.CreateMapExt<MeasurementTrendData, MeasurementTrendDataDb>();
        }
    }
}
