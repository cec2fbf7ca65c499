#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Network.Configuration.Apis;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Filter;
using Refit;
using System.Net.Http;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Service.Apis
{
    /// <summary>
    /// Refit interface for asset group endpoints.
    /// </summary>
    public interface IAssetGroupApi
    {
        System.Net.Http.HttpClient Client { get; }
        Task<List<AssetGroupWithCountResponseDTO>> GetAssetGroupAsync(int organizationId);
    }
}
