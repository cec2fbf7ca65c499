/*
 * Maps measurement data in both directions. Server responses become data models, and app-side
 * measurement, start/stop and trend data become request transfer objects for sending.
 */
using AutoMapper;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.DataTransferObjects.Measurement;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    /// <summary>
    /// Profile for mapping dto to api objects.
    /// </summary>
    class MeasurementApiProfile : Profile
    {
        /// <summary>
        /// The unit group map flattens the ID and name of the nested measurementUnitGroup object
        /// onto top-level model properties, because the names do not match and name-based matching
        /// cannot reach them.
        /// </summary>
        public MeasurementApiProfile()
        {
            // DTO -> Model
            CreateMap<MeasurementUnitGroupResponseDTO, MeasurementUnitGroupResponse>()
                .ForMember(p => p.MeasurementUnitGroupID, s=>s.MapFrom(v=>v.measurementUnitGroup.measurementUnitGroupID))
                .ForMember(p => p.MeasurementUnitGroupName, s=>s.MapFrom(v=>v.measurementUnitGroup.measurementUnitGroupName));
            CreateMap<MeasurementUnitResponseDTO, MeasurementUnitResponse>();

            CreateMap<DataTransferObjects.Enumerations.MeasurementUnitStandard, MeasurementUnitStandard>();

            CreateMap<MeasurementValueResponseDTO, MeasurementValueResponse>();
            // A nested value type inside a response converts only if a map for it is registered as
            // well.
            CreateMap<MeasurementsResponseDTO, MeasurementsResponse>();

            // Model -> DTO
            CreateMap<MeasurementData, MeasurementAddRequestDTO>();
            // The maps from here on run the other way, from model to transfer object, and are used
            // to build request bodies.
            CreateMap<MeasurementDataField, MeasurementRequestDTO>();
            CreateMap<AssetStartStopData, AssetStartStopDataDTO>();
            CreateMap<MeasurementTrendData, TrendMeasurementRequestDTO>();
        }
    }
}
