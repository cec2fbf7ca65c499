/*
 * Refit interface for authentication: password and one-time-code logins, requesting a code for a
 * device, refreshing a session token, and checking a password-reset token. The DoNotLogContent
 * header is read by AuthHttpClientHandler, which then logs only the request and response lines.
 * This keeps bodies that carry credentials or tokens out of the log.
 */
using RefitInternalGenerated;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using System.Threading.Tasks;
using Refit;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Xamarin.Forms;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    [Preserve(AllMembers = true)]
    internal interface IAuthApi
    {
        [Headers("DoNotLogContent: true")]
        [Post("/Security/GrantWithPassword")]
        Task<LoginResponse> LoginWithPasswordAsync([Body] LoginWithPassword login);

        [Headers("DoNotLogContent: true")]
        [Post("/Security/GrantWithOtp")]
        Task<LoginResponse> LoginWithOtpAsync([Body] LoginWithOtp login);

        [Get("/Security/RequestOtp/{deviceUid}")]
        Task RequestOtpAsync(string deviceUid);

        [Headers("DoNotLogContent: true")]
        [Post("/Security/GrantRefresh")]
        Task<LoginResponse> RefreshTokenAsync([Body] TokenRefresh token);

        [Headers("DoNotLogContent: true")]
        [Get("/Security/VerifyForgotPasswordToken/{token}")]
        Task<ForgotPasswordResetResponse> VerifyForgotPasswordTokenAsync(string token);
    }
}
