/*
 * Declares a Refit client with two parameterless GET calls, one for asset types and one for
 * package drop data, each sent with a bearer Authorization header.
 */
#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.AssetType;
using Refit;
using System.Net.Http;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Service.Apis
{
    /// <summary>
    /// Refit interface for asset type endpoints.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IAssetTypeApi
    {
        System.Net.Http.HttpClient Client { get; }
        [Get("/AssetTypes")]
        Task<List<AssetTypeDTO>> GetAssetTypesAsync();

        /// <summary>
        /// Takes no organization or asset argument, so every caller requests the same path.
        /// </summary>
        [Get("/AssetPackageDrop")]
        Task<PackageDropDTO> GetPackageDropAsync();
    }
}
