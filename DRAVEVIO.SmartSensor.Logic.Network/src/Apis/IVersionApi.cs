/*
 * Refit interface with one GET that fetches the release version history; Preserve keeps it from
 * linker removal.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using Refit;
using RefitInternalGenerated;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    [Preserve(AllMembers = true)]
    internal interface IVersionApi
    {
        [Get("/Security/VersionHistory")]
        Task<ReleaseVersionResponse> GetVersionHistoryAsync();
    }
}
