/*
 * Declares the event log endpoints for Refit; every request carries the bearer header from the
 * interface attribute.
 */
#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.EventLog;
using Refit;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Service.Apis
{
    /// <summary>
    /// Refit interface for event logs: listing, comments, closing, new events and support requests.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IEventLogApi
    {
        /// <summary>
        /// The AliasAs names are the query keys; filterClosed and organizationId are nullable,
        /// while eventLogType and groupEvents are always given.
        /// </summary>
        [Get("/EventLog")]
        Task<List<EventLogResponseDTO>> GetEventLogsAsync([AliasAs("eventLogType")] EventLogType eventLogType, [AliasAs("filterClosed")] bool? filterClosed, [AliasAs("organizationId")] int? organizationId, [AliasAs("groupEvents")] bool groupEvents);

        /// <summary>
        /// CollectionFormat.Multi repeats the key for each id, so ids 3 and 7 give
        /// assetIDList=3&amp;assetIDList=7.
        /// </summary>
        [Get("/EventLog/ByAsset")]
        Task<List<EventLogResponseDTO>> GetEventLogsByAssetIdAsync([AliasAs("eventLogType")] EventLogType eventLogType, [AliasAs("filterClosed")] bool? filterClosed, [Query(CollectionFormat.Multi)][AliasAs("assetIDList")] IList<int> assetIDList, [AliasAs("groupEvents")] bool groupEvents);

        [Post("/EventLog/Comment")]
        Task PostCommentAsync([Body(BodySerializationMethod.Serialized)] EventLogCommentRequestDTO eventLogCommentRequest);

        /// <summary>
        /// Closing is a PUT with one list update body rather than a call per event.
        /// </summary>
        [Put("/EventLog/Close")]
        Task CloseEventLogAsync([Body(BodySerializationMethod.Serialized)] EventLogListUpdateRequestDTO closeEventLogRequest);

        [Post("/EventLog")]
        Task<EventLogResponseDTO> AddEventAsync([Body(BodySerializationMethod.Serialized)] EventLogAddRequestDTO eventLogAddRequest);

        /// <summary>
        /// Takes the same comment body as PostCommentAsync but, unlike it, answers with an event
        /// log.
        /// </summary>
        [Post("/EventLog/RequestSupport")]
        Task<EventLogResponseDTO> RequestSupportAsync([Body(BodySerializationMethod.Serialized)] EventLogCommentRequestDTO eventLogSupportRequest);
    }
}
