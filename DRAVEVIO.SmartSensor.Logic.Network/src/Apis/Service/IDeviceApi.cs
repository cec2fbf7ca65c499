#region Using Directives

using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Device;
using Refit;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis.Service
{
    /// <summary>
    /// Refit interface for the app's version check, made before sign-in.
    /// </summary>
    public interface IDeviceApi
    {
        [Get("/Device/LatestAppVersion")]
        Task<ApplicationUpdateResponseDTO> GetLatestAppVersionAsync(string platform, string currentAppVersion);
    }
}
