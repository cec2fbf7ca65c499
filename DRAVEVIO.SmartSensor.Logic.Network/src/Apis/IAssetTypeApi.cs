/*
 * Refit interface with one GET that returns the asset type list; Preserve keeps it from linker
 * removal.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using Refit;
using RefitInternalGenerated;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    [Preserve(AllMembers = true)]
    internal interface IAssetTypeApi
    {
        [Get("/AssetTypes")]
        Task<List<AssetType>> GetAssetTypesAsync();
    }
}
