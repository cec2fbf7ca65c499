#region Using Directives

using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Device;
using DRAVEVIO.DataTransferObjects.User;
using Refit;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Service.Apis
{
    /// <summary>
    /// Refit interface for sign-in and device endpoints; only GetUserInfoAsync is made for a
    /// signed-in user, the others go without a token.
    /// </summary>
    public interface IAuthApi
    {
        [Headers("Authorization: Bearer")]
        [Get("/Security/UserInfo/{userName}")]
        Task<LoginResponseDTO> GetUserInfoAsync(string userName);

        /// <summary>
        /// Password and token bodies are kept out of the log by the DoNotLogContent header.
        /// </summary>
        [Headers("DoNotLogContent: true")]
        [Post("/Security/GrantWithPassword")]
        Task<LoginResponseDTO> LoginAsync([Body] DeviceLoginRequestDTO deviceLoginRequest);

        [Headers("DoNotLogContent: true")]
        [Post("/Security/GrantRefresh")]
        Task<LoginResponseDTO> RefreshTokenAsync([Body] TokenRefreshDTO tokenRefresh);

        [Get("/Security/UTCTime")]
        Task<UTCTimeStampResponseDTO> GetUTCTime();

        [Post("/Device")]
        Task RegisterDeviceAsync([Body(BodySerializationMethod.Serialized)] DeviceRegisterRequestDTO deviceRegisterRequest);
    }
}
