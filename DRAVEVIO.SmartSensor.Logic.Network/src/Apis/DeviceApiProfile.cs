/*
 * Holds the one AutoMapper map DeviceApi needs, from the update DTO to ApplicationUpdateResponse.
 */
using AutoMapper;

using DRAVEVIO.DataTransferObjects.Device;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    internal class DeviceApiProfile : Profile
    {
        public DeviceApiProfile()
        {
            CreateMap<ApplicationUpdateResponseDTO, ApplicationUpdateResponse>();
        }
    }
}
