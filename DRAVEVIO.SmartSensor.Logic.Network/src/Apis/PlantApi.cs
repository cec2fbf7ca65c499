/*
 * Wraps plant endpoints as static IApiCall factories: two reads that pass an optional organization
 * id to the Api client and map the reply, and an add that converts the app-side model through an
 * intermediate request type before sending it. The profile class at the end declares these
 * conversions, three of them through custom converter types.
 */
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Mapping.Converters;
using DRAVEVIO.SmartSensor.Logic.Network.Service.Apis;
using System;
using System.Collections.Generic;
using AutoMapper;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    public class PlantApi : BaseApi<IPlantApi>
    {
        /// </inheritdoc>
        public static IApiCall<List<PlantResponse>> GetPlantList(int? organizationId)
        {
            return CreateApiCall(async () =>
            {
                // organizationId is forwarded as is, null included.
                var plants = await Api.GetPlantListAsync(organizationId);

                var result = Map<List<PlantResponse>>(plants);

                return result;
            });
        }

        /// </inheritdoc>
        public static IApiCall<List<PlantWithHealthResponse>> GetPlantListWithHealth(int? organizationId)
        {
            return CreateApiCall(async () =>
            {

                var plants = await Api.GetPlantListWithHealthAsync(organizationId);

                var result = Map<List<PlantWithHealthResponse>>(plants);

                return result;
            });
        }

        /// </inheritdoc>
        public static IApiCall<PlantResponse> AddPlant(PlantResponse model)
        {
            // The ChangeLog is keyed by the model's UniqueID, and the model itself is passed as
            // the final argument to CreateSyncableApiCall.
            return CreateSyncableApiCall(async () =>
            {

                // This mapping takes two steps: PlantAddRequestConverter turns the PlantResponse
                // into a PlantAddRequest, then a convention map copies same-named members into
                // PlantAddRequestDTO.
                var t = Map<PlantAddRequestDTO>(Map<PlantAddRequest>(model));

                var plant = await Api.AddPlantAsync(t);

                // The server's reply, not the input model, becomes the result.
                var result = Map<PlantResponse>(plant);

                return result;
            }, new ChangeLog { Method = ChangeMethod.Add, Type = EntityType.Plant, EntityId = model.UniqueID }, model);
        }


        protected override AutoMapper.Profile ProvideMapProfile()
        {
            return new PlantApiProfile();
        }
    }
    class PlantApiProfile : AutoMapper.Profile
    {
        public PlantApiProfile()
        {
            CreateMap<PlantResponseDTO, PlantResponse>().ConvertUsing<PlantResponseConverter>();
            CreateMap<PlantWithHealthResponseDTO, PlantWithHealthResponse>().ConvertUsing<PlantWithHealthResponseConverter>();
            CreateMap<PlantAddRequest, PlantAddRequestDTO>();
            CreateMap<PlantResponse, PlantAddRequest>().ConvertUsing<PlantAddRequestConverter>();
        }
    }
}
