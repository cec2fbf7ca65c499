/*
 * Refit interface for the password-reset flow: asking for a reset and then submitting the new
 * password. Both calls are marked DoNotLogContent, so AuthHttpClientHandler logs only their
 * request and response lines.
 */
using RefitInternalGenerated;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using System.Threading.Tasks;
using Refit;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    [Preserve(AllMembers = true)]
    internal interface IForgotPasswordApi
    {
        [Headers("DoNotLogContent: true")]
        [Post("/Security/RequestPasswordReset")]
        Task<ForgotPasswordRequestResponse> RequestPasswordReset ([Body] ForgetPasswordRequest forgetPasswordRequest);

        [Headers("DoNotLogContent: true")]
        [Post("/Users/ResetPassword")]
        Task<ForgotPasswordResetResponse> ResetPassword([Body] ForgetPasswordResetRequest forgetPasswordResetRequest);
    }
}
