using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Network.Mapping.Converters;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    /// <summary>
    /// Holds the mappings of the asset calls: assets with their sensor, pictures, labels and
    /// properties to and from the DTOs, through the asset converters where a plain map by member
    /// name is not enough.
    /// </summary>
    class AssetApiProfile : Profile
    {
        public AssetApiProfile()
        {
            // DTO -> Model
            CreateMap<AssetExtendedResponseDTO, AssetExtendedResponse>().ConvertUsing(new AssetExtendedResponseConverter());
            CreateMap<AssetResponseDTO, AssetResponse>().ConvertUsing(new AssetResponseConverter());
            CreateMap<AssetSimpleResponseDTO, AssetRegistered>();
            CreateMap<AssetPictureResponseDTO, AssetPictureResponse>();
            CreateMap<AssetPicturePathResponseDTO, AssetPicturePath>();
            CreateMap<AssetLabelResponseDTO, AssetLabelResponse>();
            CreateMap<AssetMeasurementResponseDTO, AssetMeasurementResponse>();
            CreateMap<FirmwareUpdateResponseDTO, FirmwareUpdateResponse>();
            CreateMap<SensorDetailsResponseDTO, SensorDetailsResponse>();
            CreateMap<HardwareRevisionResponseDTO, HardwareRevisionResponse>();
            CreateMap<SensorFeatureValueSimpleResponseDTO, SensorFeatureValueRequest>().ConvertUsing(new SensorFeatureValueResponseConverter());
            CreateMap<DataTransferObjects.Enumerations.AssetHealthStatus, DataModels.Enums.AssetHealthStatus>();
            // A measurement's health status (AssetMeasurementResponseDTO.healthStatus).
            CreateMap<DataTransferObjects.Measurement.HealthStatusDTO, HealthStatus>();
            CreateMap<KeyValueResponseDTO, KeyValueResponse>();
            CreateMap<SparePartItemDTO, SparePartResponse>();
            CreateMap<BearingDataResponseDTO, BearingDataResponse>();

            // Model -> DTO
            CreateMap<AssetExtendedResponse, AddAssetRequest>().ConvertUsing(new AddAssetRequestConverter());
            CreateMap<AddAssetRequest, AssetAddRequestDTO>();
            CreateMap<AssetPropertyValueRequest, AssetPropertyValueRequestDTO>();
            CreateMap<EditAssetRequest, AssetEditRequestDTO>();
            CreateMap<DeleteAssetRequest, AssetDeleteRequestDTO>();
            CreateMap<AssetPictureRequest, AssetPictureRequestDTO>();
            CreateMap<DataModels.Enums.AssetPictureType, DataTransferObjects.Enumerations.AssetPictureType>();
            CreateMap<AssetTransferToUserRequest, AssetToUserRequestDTO>();
            CreateMap<AssetTransferToGroupRequest, AssetToGroupRequestDTO>();
            CreateMap<AssetLabelAddRequest, AssetLabelAddRequestDTO>();
            CreateMap<SensorReplaceRequest, SensorReplaceRequestDTO>();

            // Model -> Model: a copy of a cached asset, and an edit applied to such a copy. The
            // sensor's range is the phone's own scan, which a server copy doesn't carry.
            CreateMap<AssetExtendedResponse, AssetExtendedResponse>().ForMember(a => a.SensorRange, o => o.Ignore());
            CreateMap<AssetExtendedResponse, EditAssetRequest>().ConvertUsing(new EditAssetRequestConverter());
            CreateMap<EditAssetRequest, AssetExtendedResponse>().ConvertUsing(new EditAssetRequestConverter());
        }
    }
}
