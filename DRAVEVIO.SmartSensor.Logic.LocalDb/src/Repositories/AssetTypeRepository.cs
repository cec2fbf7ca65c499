/*
 * Stores asset types in the local database through the base repository's generic behaviour,
 * supplying only the single map pair between the response type and its row type.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class AssetTypeRepository : SqlRepository<AssetType, AssetTypeDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new AssetTypeMapProfile();
        }
    }

    class AssetTypeMapProfile : Profile
    {
        public AssetTypeMapProfile()
        {
            this.CreateMapExt<AssetType, AssetTypeDb>(true);
        }
    }
}
