#region Using Directives

using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.AppLog;
using Refit;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis.Service
{
    /// <summary>
    /// Refit interface for the app's log and feedback reports.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IAppLogApi
    {
        [Post("/AppLog")]
        Task PostAppLogAsync([Body] AppLogRequestDTO request);
    }
}
