/*
 * Registers AutoMapper maps in both directions between the stored ChangeLogDb row and the
 * ChangeLog model, and sends both directions through the same ChangeLogConverter rather than
 * mapping member by member.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    internal class ChangeLogMapProfile : Profile
    {
        public ChangeLogMapProfile()
        {
            this.CreateMapExt<ChangeLogDb, ChangeLog>(false)
                .ConvertUsing(new ChangeLogConverter());

            this.CreateMapExt<ChangeLog, ChangeLogDb>(false)
                .ConvertUsing(new ChangeLogConverter());
        }
    }
}
