/*
 * Registers the AutoMapper conversions that AssetTypeApi uses: its ProvideMapProfile returns this
 * profile, so its Map calls can turn the server's asset type list and package drop payload into
 * the app's data models. Every map here goes one way, from the transfer-object side to the model
 * side, and matches members by name.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.AssetType;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.EventLog;
using DRAVEVIO.DataTransferObjects.Configurations;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    class AssetTypeApiProfile : Profile
    {
        public AssetTypeApiProfile()
        {
			// Converts each entry of the list that GetAssetTypes returns.
			CreateMap<AssetTypeDTO, AssetType>();

            // The package drop is a nested payload, and each nested transfer-object type needs its
            // own map here so that one Map call can convert the whole tree.
            CreateMap<PackageDropDTO, PackageDrop>();
            CreateMap<PackageDropAssetTypeDTO, PackageDropAssetType>();
            CreateMap<PackageDropAssetPropertyDTO, PackageDropAssetProperty>();

            // measurement related mappings

            CreateMap<PackageDropSensorTypeDTO, DataModels.Responses.SensorTypeResponse>();
            CreateMap<MeasurementTypeDTO, MeasurementType>();
            CreateMap<PackageDropConfigurationProfileDTO, ConfigurationProfile>();
            CreateMap<SensorPropertyValueResponseDTO, SensorPropertyValueResponse>();

            // suggeested values mappings.
            CreateMap<AssetPropertySuggestedValueDTO, AssetPropertySuggestedValue>();

            // measurement values per asset type mappings

            CreateMap<AssetPropertyValueRequestDTO, AssetPropertyValueRequest>();

            // suggested unit groups mappings

            CreateMap<MeasurementUnitGroupDTO, MeasurementUnitGroup>();


            // mappings for asset identifier
            CreateMap<AssetPropertyIdentifierValueDTO, AssetPropertyIdentifierValue>();


            CreateMap<IndustryTypeDTO, IndustryType>();
            CreateMap<ManufacturerDTO, Manufacturer>();
            CreateMap<BearingDTO, Bearing>();
            CreateMap<BearingManufacturerDetailsDTO, BearingManufacturerDetails>();
            CreateMap<ShaftHeightDTO, ShaftHeight>();

            // Manual Event related mapppings
            CreateMap<EventLogSubTypeResponseDTO, EventLogSubTypeResponse>();

            // Configuration mapper
            CreateMap<ConfigurationValueDTO, ConfigurationValue>();
            // Lets enum-typed members convert between the transfer-object AppConfigKey and the
            // data-model AppConfigKey, which are separate enum types.
            CreateMap<DataTransferObjects.Enumerations.AppConfigKey, DataModels.Enums.AppConfigKey>();
        }
    }
}
