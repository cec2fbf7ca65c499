/*
 * Records a user's organization history as UserOrganizationDb rows through the SQL repository
 * base.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class OrganizationHistoryRepository : SqlRepository<UserOrganizationResponse, UserOrganizationDb>
    {
        protected override Profile ProvideMapProfile() => new OrganizationHistoryProfile();

        public async Task InsertAsync(UserOrganizationResponse item)
        {
            await InvokeQueryAsync(connection =>
            {
                var dbItem = item.Map<UserOrganizationDb>();
                // Plain Insert adds a new row on each call rather than replacing one, and unlike
                // the PutAsync overrides elsewhere, no modify event is dispatched afterward, so
                // listeners are not told of the change.
                connection.Insert(dbItem);
            }, nameof(InsertAsync));
        }
    }

    internal class OrganizationHistoryProfile : Profile
    {
        public OrganizationHistoryProfile()
        {
            this.CreateMapExt<UserOrganizationResponse, UserOrganizationDb>();
        }
    }
}
