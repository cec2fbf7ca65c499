/*
 * Refit interface that creates a user setting with POST or updates one by id with PUT. Both return
 * the raw HttpResponseMessage, which leaves status checks to the caller.
 */
using System.Net.Http;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using Refit;
using RefitInternalGenerated;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    [Preserve(AllMembers = true)]
    internal interface IUserSettingApi
    {
        [Post("/UserSetting")]
        Task<HttpResponseMessage> PostUserSettingAsync([Body]UserSettingRequest userSetting);

        [Put("/UserSetting/{userSettingId}")]
        Task<HttpResponseMessage> PutUserSettingAsync(int userSettingId, [Body]UserSettingRequest userSetting);
    }
}
