/*
 * Refit interface that posts a batch of feedback and receives a list of integers back. It also
 * fetches the pending feedback for one device, identified by its UID in the route.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using Refit;
using RefitInternalGenerated;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    [Preserve(AllMembers = true)]
    internal interface IFeedbackApi
    {
        [Post("/Feedback")]
        Task<List<int>> SetFeedbackAsync ([Body] FeedbackList feedback);

        [Get("/Feedback/{deviceUid}")]
        Task<List<Feedback>> GetAllPendingFeedbackAsync(string deviceUid);
    }
}
