/*
 * Wraps the sign-in calls of IAuthApi that go without a token, plus device registration and the
 * server clock, as deferred IApiCall values. Each call maps its model request to the DTO, awaits
 * the Refit method and maps the answer back, using the maps of AuthApiProfile, which
 * ProvideMapProfile returns.
 */
using DRAVEVIO.DataTransferObjects.Device;
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    /// <summary>
    /// Sign-in, session refresh, device registration and the server's clock.
    /// </summary>
    public class AuthApi : BaseApi<Network.Service.Apis.IAuthApi>
    {
        public static IApiCall<LoginResponse> Login(DeviceLoginRequest request)
        {
            // The request is mapped to its DTO only when the call runs, not when it is created,
            // since the mapping sits inside the lambda.
            return CreateApiCall(async () => Map<LoginResponse>(await Api.LoginAsync(Map<DeviceLoginRequestDTO>(request))));
        }

        /// <summary>
        /// Trades the refresh token for a new session; ApiInvoker calls it when a session has
        /// expired.
        /// </summary>
        public static IApiCall<LoginResponse> RefreshToken(TokenRefresh tokenRefresh)
        {
            return CreateApiCall(async () => Map<LoginResponse>(await Api.RefreshTokenAsync(Map<TokenRefreshDTO>(tokenRefresh))));
        }

        public static IApiCall<bool> RegisterDevice(DeviceRegisterRequest request)
        {
            return CreateApiCall(async () =>
            {
                await Api.RegisterDeviceAsync(Map<DeviceRegisterRequestDTO>(request));
                // The endpoint returns no body, so a completed request is reported as true.
                return true;
            });
        }

        public static IApiCall<UTCTimeStampResponse> GetUTCTime()
        {
            return CreateApiCall(async () => Map<UTCTimeStampResponse>(await Api.GetUTCTime()));
        }

        protected override Profile ProvideMapProfile()
        {
            return new AuthApiProfile();
        }
    }

    class AuthApiProfile : Profile
    {
        public AuthApiProfile()
        {
            // Every type that crosses this API needs a map here; mapping a type without one makes
            // AutoMapper throw when Map runs.
            CreateMap<DeviceLoginRequest, DeviceLoginRequestDTO>();
            CreateMap<DeviceRegisterRequest, DeviceRegisterRequestDTO>();
            CreateMap<TokenRefresh, TokenRefreshDTO>();
            CreateMap<LoginResponseDTO, LoginResponse>();
            CreateMap<UTCTimeStampResponseDTO, UTCTimeStampResponse>();
        }
    }
}
