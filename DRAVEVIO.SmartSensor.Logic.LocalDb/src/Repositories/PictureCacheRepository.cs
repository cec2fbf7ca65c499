/*
 * Caches asset pictures in local SQLite storage as AssetPictureDb rows: SqlRepository does all of
 * the storage, and PictureMapProfile declares the AssetPictureResponse to AssetPictureDb mapping
 * that it uses.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class PictureCacheRepository : SqlRepository<AssetPictureResponse, AssetPictureDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new PictureMapProfile();
        }
    }

    internal class PictureMapProfile : Profile
    {
        public PictureMapProfile()
        {
            this.CreateMapExt<AssetPictureResponse, AssetPictureDb>(true);
        }
    }

   
}
