#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Network.Configuration.Apis;
using DRAVEVIO.DataTransferObjects.AssetType;
using Refit;
using System.Net.Http;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Service.Apis
{
    /// <summary>
    /// Refit interface for asset type endpoints.
    /// </summary>
    public interface IAssetTypeApi
    {
        System.Net.Http.HttpClient Client { get; }
        Task<List<AssetTypeDTO>> GetAssetTypesAsync();

        Task<PackageDropDTO> GetPackageDropAsync();
    }
}
