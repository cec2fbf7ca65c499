/*
 * Refit interface for a single login call: the request is posted to /Login with a fixed auth-token
 * header, and its content is excluded from logging.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using Refit;
using RefitInternalGenerated;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    [Preserve(AllMembers = true)]
    internal interface IDravevioApi
    {
        [Headers("X-DRAVEVIO-AuthToken: YOUR_AUTH_TOKEN", "DoNotLogContent: true")]
        [Post("/Login")]
        Task<LoginResponse> GetDravevioUserByIdAsync([Body]LoginRequest loginRequest);
    }
}
