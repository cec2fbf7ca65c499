/*
 * Provides the SQL repository for firmware entries, storing FirmwareResponse items as FirmwareDb
 * rows; the SqlRepository base does all storage work, and this profile supplies only the
 * row-to-response map.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class FirmwareRepository : SqlRepository<FirmwareResponse, FirmwareDb>
    {

        protected override Profile ProvideMapProfile() => new FirmwareMapProfile();
    }

    internal class FirmwareMapProfile : Profile
    {
        public FirmwareMapProfile()
        {
            this.CreateMapExt<FirmwareDb, FirmwareResponse>();
        }
    }
}
