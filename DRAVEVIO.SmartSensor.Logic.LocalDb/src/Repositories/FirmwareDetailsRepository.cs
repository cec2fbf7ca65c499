/*
 * Stores firmware details in SQLite as one FirmwareDetailsDb row plus three child tables
 * (measurement types, sensor features and properties), all linked by FirmwareID. PutAsync replaces
 * a firmware's whole record: it removes the old parent row and every child row with the same
 * FirmwareID, then inserts the new parent and children. CleanAsync empties all four tables. Both
 * methods do their work inside InvokeQueryAsync, and PutAsync notifies listeners only after that
 * query has finished.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class FirmwareDetailsRepository : SqlCascadeRepository<FirmwareDetailsResponse, FirmwareDetailsDb>
    {
        public override async Task CleanAsync()
        {
            await InvokeQueryAsync(connection =>
            {
                // The three child tables are emptied as well, because their rows are tied to a
                // parent only by FirmwareID and would otherwise be left behind with no parent.
                connection.DeleteAll<FirmwareMeasurementTypeDb>();
                connection.DeleteAll<FirmwareSensorFeatureDb>();
                connection.DeleteAll<FirmwarePropertyDb>();
                connection.DeleteAll<FirmwareDetailsDb>();
            }, nameof(CleanAsync));
        }

        public override async Task PutAsync(FirmwareDetailsResponse item)
        {
            await InvokeQueryAsync(connection =>
            {
                var dbItem = item.Map<FirmwareDetailsDb>();
                // Children are deleted by FirmwareID, not only the parent by key, so a child
                // missing from the new item does not survive; for example, replacing a record that
                // had four properties with one that has two leaves exactly two.
                connection.Delete<FirmwareDetailsDb>(dbItem.FirmwareID);
                connection.Table<FirmwareMeasurementTypeDb>().Delete(p => p.FirmwareID == dbItem.FirmwareID);
                connection.Table<FirmwareSensorFeatureDb>().Delete(p => p.FirmwareID == dbItem.FirmwareID);
                connection.Table<FirmwarePropertyDb>().Delete(p => p.FirmwareID == dbItem.FirmwareID);

                connection.Insert(dbItem);

                dbItem.MeasurementTypes?.Foreach(p =>
                {
                    p.FirmwareID = dbItem.FirmwareID;
                    connection.Insert(p);
                });

                dbItem.SensorFeatures?.Foreach(p =>
                {
                    p.FirmwareID = dbItem.FirmwareID;
                    connection.Insert(p);
                });


                dbItem.FirmwareProperties?.Foreach(p =>
                {
                    p.FirmwareID = dbItem.FirmwareID;
                    connection.Insert(p);
                });

            }, nameof(PutAsync));

            DispatchModifyEvent(RepositoryModifyAction.AddOrUpdate, item);
        }

        protected override Profile ProvideMapProfile() => new FirmwareDetailsMapProfile();
    }

    internal class FirmwareDetailsMapProfile : Profile
    {
        public FirmwareDetailsMapProfile()
        {
            this.CreateMapExt<FirmwareDetailsDb, FirmwareDetailsResponse>();
            this.CreateMapExt<FirmwareMeasurementTypeDb, FirmwareMeasurementTypeResponse>();
            this.CreateMapExt<FirmwareSensorFeatureDb, FirmwareSensorFeatureResponse>();
            this.CreateMapExt<FirmwarePropertyResponse, FirmwarePropertyDb>();
        }
    }
}
