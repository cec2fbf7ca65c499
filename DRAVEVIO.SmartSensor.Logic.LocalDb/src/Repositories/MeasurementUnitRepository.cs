/*
 * Provides the cascade SQL repository for measurement unit groups, whose MeasurementUnitGroupDb
 * rows carry child MeasurementUnitDb entries; the profile maps both the group and its units to
 * their response types.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class MeasurementUnitRepository : SqlCascadeRepository<MeasurementUnitGroupResponse, MeasurementUnitGroupDb>
    {
        protected override Profile ProvideMapProfile() => new MeasurementUnitMapProfile();
    }

    internal class MeasurementUnitMapProfile : Profile
    {
        public MeasurementUnitMapProfile()
        {
            this.CreateMapExt<MeasurementUnitGroupDb, MeasurementUnitGroupResponse>();
            this.CreateMapExt<MeasurementUnitDb, MeasurementUnitResponse>();
        }
    }
}
