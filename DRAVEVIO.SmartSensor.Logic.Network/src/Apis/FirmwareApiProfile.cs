/*
 * Registers the AutoMapper conversions from firmware transfer objects to data models that
 * FirmwareApi supplies through ProvideMapProfile. Most of them match members by name, and sensor
 * types are the exception.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Firmware;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.SensorType;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    class FirmwareApiProfile : Profile
    {
        public FirmwareApiProfile()
        {
            CreateMap<FirmwareDetailsResponseDTO, FirmwareDetailsResponse>();
            CreateMap<FirmwareMeasurementTypeResponseDTO, FirmwareMeasurementTypeResponse>();

            CreateMap<FirmwareSensorFeatureResponseDTO, FirmwareSensorFeatureResponse>();

            CreateMap<FirmwarePropertyValueResponseDTO, FirmwarePropertyResponse>();

            CreateMap<ConfigurationProfileDTO, ConfigurationProfile>();

            CreateMap<FirmwareResponseDTO, FirmwareResponse>();

            // Casts the numeric sensorTypeID straight to the enum, so for example an ID of 2
            // becomes (SensorType)2. GetFirmwareList makes the reverse cast to int when it sends
            // the request.
            CreateMap <SensorTypeDTO, SensorType>().ConvertUsing(p => (SensorType)p.sensorTypeID);
            CreateMap<DataTransferObjects.Enumerations.FirmwareState, FirmwareState>();
            // FirmwareApi.GetFirmwareFile overwrites FirmwareId after this map with the ID it
            // requested.
            CreateMap<FirmwareFileResponseDTO, FirmwareFileResponse>();

        }
    }
}
