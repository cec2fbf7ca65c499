/*
 * Stores plants in local SQLite storage as PlantDb rows through SqlRepository, with
 * PlantMapProfile declaring the PlantResponse to PlantDb mapping used to convert between the two
 * types.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class PlantRepository : SqlRepository<PlantResponse, PlantDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new PlantMapProfile();
        }
    }

    internal class PlantMapProfile : Profile
    {
        public PlantMapProfile()
        {
            this.CreateMapExt<PlantResponse, PlantDb>(true);
        }
    }
}
