/*
 * Stores sensor feature requests in local SQLite storage through SqlCascadeRepository, with
 * SensorFeatureMapProfile supplying the conversions between SensorFeatureRequest and
 * SensorFeatureDb.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Converters;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class SensorFeatureRepository : SqlCascadeRepository<SensorFeatureRequest, SensorFeatureDb>
    {
        protected override Profile ProvideMapProfile()
        {
            return new SensorFeatureMapProfile();
        }
    }

    internal class SensorFeatureMapProfile : Profile
    {
        public SensorFeatureMapProfile()
        {
            this.CreateMapExt<SensorFeatureDb, SensorFeatureRequest>(true);
            // Feature values are converted by SensorFeatureValueConverter in both directions
            // instead of member-by-member mapping, and CreateMapExt is called with false for these
            // two pairs.
            this.CreateMapExt<SensorFeatureValueRequest, SensorFeatureValueRequestDb>(false).ConvertUsing(new SensorFeatureValueConverter());
            this.CreateMapExt<SensorFeatureValueRequestDb, SensorFeatureValueRequest>(false).ConvertUsing(new SensorFeatureValueConverter());
        }
    }
}
