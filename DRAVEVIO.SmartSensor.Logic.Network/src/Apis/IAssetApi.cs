/*
 * Refit interface for the asset endpoints, resolved against the shared client's base address.
 * Refit generates the implementation: [Body] parameters are serialized as the request body, and
 * route segments such as {id} are filled from the parameters with the same name. Preserve with
 * AllMembers keeps the members from being stripped by the Xamarin linker.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using RefitInternalGenerated;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    [Preserve(AllMembers = true)]
    internal interface IAssetApi
    {
        [Post("/AssetPackageDrop")]
        Task<PackageDrop> GetPackageDropAsync([Body]GetPackageDropRequest packageDrop);

        [Get("/AsssetGroup")]
        Task<List<AssetGroupResponse>> GetAssetGroupAsync();

        [Get("/Asssets")]
        Task<List<AssetExtendedResponse>> GetAssetsAsync();

        [Get("/Assetsbygroup/{id}")]
        Task<List<AssetExtendedResponse>> GetAssetsByAssetGroupIdAsync(int id);

        [Put("/AssetPackageUpdate")]
        Task UpdateAssetPackageAsync([Body] AssetPackageUpdate packageUpdate);

        [Get("/Assetsbygroupandtype/{assetGroupId}/{assetTypeId}")]
        Task<List<AssetExtendedResponse>> GetAssetsByAssetGroupIdAndAssetTypeIdAsync(int assetGroupId, int assetTypeId);
    }
}
