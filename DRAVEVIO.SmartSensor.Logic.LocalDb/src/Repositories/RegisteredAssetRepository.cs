/*
 * Stores registered assets in local SQLite storage as AssetRegisteredDb rows using SqlRepository;
 * its profile declares the map from the row type to AssetRegistered, the reverse order of the
 * other profiles.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class RegisteredAssetRepository : SqlRepository<AssetRegistered, AssetRegisteredDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new RegisteredAssetMapProfile(); 
        }
    }

    internal class RegisteredAssetMapProfile : Profile
    {
        public RegisteredAssetMapProfile()
        {
            this.CreateMapExt<AssetRegisteredDb, AssetRegistered>(true); 
        }
    }
}
