// Stand-in for the cloud service the app talks to (see the README): the event logs of assets
// (alarms, alerts, recommendations, comments, maintenance), listed by organization or asset,
// filtered and grouped; new events, comments, closing and support requests.
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.EventLog;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CloudService
{
    public static class EventLogRoutes
    {
        public static void Map(IEndpointRouteBuilder signedIn)
        {
            // No organization means the user's own.
            signedIn.MapGet("/EventLog", (EventLogType eventLogType, bool? filterClosed, int? organizationId, bool groupEvents, HttpContext context, CloudState state) =>
            {
                var organization = organizationId ?? SecurityRoutes.CurrentUser(context).OrganizationID;
                return Find(state, eventLogType, filterClosed, groupEvents, asset => asset.OrganizationID == organization);
            });

            signedIn.MapGet("/EventLog/ByAsset", (EventLogType eventLogType, bool? filterClosed, int[] assetIDList, bool groupEvents, CloudState state) =>
                Find(state, eventLogType, filterClosed, groupEvents, asset => assetIDList.Contains(asset.AssetID)));

            signedIn.MapPost("/EventLog", (EventLogAddRequestDTO request, HttpContext context, CloudState state) =>
            {
                var user = SecurityRoutes.CurrentUser(context);
                lock (state)
                {
                    var asset = state.FindAsset(request.assetID);
                    if (asset == null || !Enum.IsDefined((EventLogType)request.eventTypeID))
                    {
                        return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "There is no such asset or event type.");
                    }
                    var subType = state.PackageDrop.assetTypes.First(t => t.assetTypeID == asset.AssetTypeID).eventLogSubTypes?.Values
                        .SelectMany(s => s).FirstOrDefault(s => s.eventLogSubTypeID == request.eventLogSubTypeID);
                    var eventLog = new EventLogResponseDTO
                    {
                        eventLogID = state.EventLogs.Select(e => e.eventLogID).DefaultIfEmpty(0).Max() + 1,
                        eventTypeID = (EventLogType)request.eventTypeID,
                        eventTypeName = ((EventLogType)request.eventTypeID).ToString(),
                        eventDescription = request.eventLogDescription,
                        assetID = asset.AssetID,
                        assetName = asset.AssetName,
                        eventLogCreatedOn = DateTime.UtcNow,
                        eventLogCreatedByUserID = user.UserID,
                        eventLogCreatedByUserName = user.UserName,
                        isClosed = false,
                        comments = new List<EventLogCommentResponseDTO>(),
                        eventLogSubtypeID = subType?.eventLogSubTypeID ?? 0,
                        eventLogSubtypeName = subType?.eventLogSubTypeName,
                        eventLogSubtypeDisplayName = subType?.eventlogSubTypeDisplayName
                    };
                    state.EventLogs.Add(eventLog);
                    return Results.Ok(Group(new[] { eventLog }));
                }
            });

            signedIn.MapPost("/EventLog/Comment", (EventLogCommentRequestDTO request, HttpContext context, CloudState state) =>
                Comment(state, new[] { request.eventLogID }, request.comment, SecurityRoutes.CurrentUser(context), close: false));

            signedIn.MapPut("/EventLog/Close", (EventLogListUpdateRequestDTO request, HttpContext context, CloudState state) =>
                Comment(state, request.eventLogIDList ?? new List<long>(), request.comment, SecurityRoutes.CurrentUser(context), close: true));

            // The support request is kept on the event as a comment.
            signedIn.MapPost("/EventLog/RequestSupport", (EventLogCommentRequestDTO request, HttpContext context, CloudState state) =>
            {
                var result = Comment(state, new[] { request.eventLogID }, request.comment, SecurityRoutes.CurrentUser(context), close: false);
                lock (state)
                {
                    var eventLog = state.EventLogs.FirstOrDefault(e => e.eventLogID == request.eventLogID);
                    return eventLog == null ? result : Results.Ok(Group(new[] { eventLog }));
                }
            });
        }

        /// <summary>
        /// The events of the assets, of one type (or all), without the closed ones if asked;
        /// grouped, the events of one asset with the same type, subtype, measurement type and
        /// closed state come as one, the newest, that lists them all and all their comments.
        /// </summary>
        private static List<EventLogResponseDTO> Find(CloudState state, EventLogType type, bool? filterClosed, bool groupEvents, Func<Asset, bool> ofAsset)
        {
            lock (state)
            {
                return state.EventLogs
                    .Where(e => (type == EventLogType.All || e.eventTypeID == type) && !(filterClosed == true && e.isClosed == true))
                    .Where(e => state.FindAsset(e.assetID) is Asset asset && ofAsset(asset))
                    .GroupBy(e => groupEvents ? (object)(e.assetID, e.eventTypeID, e.eventLogSubtypeID, e.measurementTypeCode, e.isClosed == true) : e.eventLogID)
                    .Select(Group)
                    .OrderByDescending(e => e.eventLogCreatedOn).ToList();
            }
        }

        private static EventLogResponseDTO Group(IEnumerable<EventLogResponseDTO> events)
        {
            var group = CloudState.Copy<EventLogResponseDTO>(events.OrderBy(e => e.eventLogCreatedOn).Last());
            group.eventLogIDList = events.Select(e => e.eventLogID).ToList();
            group.countOfEventLogs = group.eventLogIDList.Count;
            group.comments = events.SelectMany(e => e.comments ?? new List<EventLogCommentResponseDTO>()).OrderBy(c => c.timeStamp).ToList();
            return group;
        }

        /// <summary>
        /// Adds the comment (if any) to each event and closes them if asked; an unknown event
        /// changes none.
        /// </summary>
        private static IResult Comment(CloudState state, IEnumerable<long> eventLogIDs, string comment, User user, bool close)
        {
            lock (state)
            {
                var events = eventLogIDs.Select(id => state.EventLogs.FirstOrDefault(e => e.eventLogID == id)).ToList();
                if (events.Count == 0 || events.Contains(null) || (!close && string.IsNullOrWhiteSpace(comment)))
                {
                    return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "There is no such event, or the comment is empty.");
                }
                foreach (var eventLog in events)
                {
                    if (!string.IsNullOrWhiteSpace(comment))
                    {
                        eventLog.comments ??= new List<EventLogCommentResponseDTO>();
                        eventLog.comments.Add(new EventLogCommentResponseDTO { timeStamp = DateTime.UtcNow, userID = user.UserID, userName = user.UserName, comment = comment });
                    }
                    eventLog.isClosed = close || eventLog.isClosed == true;
                }
                return Results.Ok();
            }
        }
    }
}
