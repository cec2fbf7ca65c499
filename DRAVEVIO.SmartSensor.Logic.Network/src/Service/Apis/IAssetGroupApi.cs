/*
 * Declares a Refit client that lists asset groups with counts. Each call carries a bearer
 * Authorization header and goes through the exposed HttpClient.
 */
#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Enumerations;
using Refit;
using System.Net.Http;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Service.Apis
{
    /// <summary>
    /// Refit interface for asset group endpoints.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IAssetGroupApi
    {
        System.Net.Http.HttpClient Client { get; }
        /// <summary>
        /// organizationId is not in the route template, so Refit sends it as a query string value.
        /// </summary>
        [Get("/AssetGroups")]
        Task<List<AssetGroupWithCountResponseDTO>> GetAssetGroupAsync(int organizationId);
    }
}
