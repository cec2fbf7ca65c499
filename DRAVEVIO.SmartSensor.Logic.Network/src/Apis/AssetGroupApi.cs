/*
 * Fetches an organization's asset groups as app models: GetAssetGroup wraps the Refit call in a
 * deferred IApiCall, and the DTO list is mapped through AssetGroupApiProfile, which
 * ProvideMapProfile returns.
 */
using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Service.Apis;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    /// <summary>
    /// Asset groups of an organization, with the number of assets in each.
    /// </summary>
    public class AssetGroupApi : BaseApi<IAssetGroupApi>
    {
        public static IApiCall<List<AssetGroupResponse>> GetAssetGroup(int organizationId)
        {
            // Nothing is sent until an invoker runs the returned call; the whole DTO list is then
            // mapped in one step to a list of AssetGroupResponse.
            return CreateApiCall(async () => Map<List<AssetGroupResponse>>(await Api.GetAssetGroupAsync(organizationId)));
        }

        protected override Profile ProvideMapProfile()
        {
            return new AssetGroupApiProfile();
        }
    }

    class AssetGroupApiProfile : Profile
    {
        public AssetGroupApiProfile()
        {
            CreateMap<AssetGroupWithCountResponseDTO, AssetGroupResponse>();
        }
    }
}
