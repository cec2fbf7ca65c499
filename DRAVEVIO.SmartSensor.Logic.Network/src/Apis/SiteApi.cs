/*
 * Fetches plants near a given coordinate pair from the site service. The resulting list is mapped
 * to PlantResponse objects through a custom converter.
 */
using System;
using System.Collections.Generic;
using AutoMapper;

using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Mapping.Converters;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    internal class SiteApiProfile : Profile
    {
        public SiteApiProfile()
        {
            // Plant DTOs are converted by PlantResponseConverter instead of member matching; Map
            // applies it to each list element.
            CreateMap<DRAVEVIO.DataTransferObjects.Plant.PlantResponseDTO, PlantResponse>().ConvertUsing(new Mapping.Converters.PlantResponseConverter());
        }
    }

    public class SiteApi : BaseApi<ISiteApi>
    {
        protected override Profile ProvideMapProfile()
        {
            return new SiteApiProfile();
        }

        /// <summary>
        /// Latitude and longitude are strings and are forwarded unparsed; nothing here checks their
        /// format or range.
        /// </summary>
        public static IApiCall<List<PlantResponse>> GetNearbySiteList(string latitude, string longitude)
        {
            return CreateApiCall(async () =>
            {
                var apiResponse = await Api.GetNearbySiteListAsync(latitude, longitude);
                return Map<List<PlantResponse>>(apiResponse);
            });
        }
    }
}
