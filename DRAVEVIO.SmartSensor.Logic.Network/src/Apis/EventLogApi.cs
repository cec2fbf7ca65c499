/*
 * Exposes event-log service endpoints as static IApiCall factories. Each method maps domain models
 * to DTOs with AutoMapper, using the profile below, and awaits the matching endpoint on Api. It
 * then maps the DTO result back to a domain response, or returns true when the endpoint's result
 * is not used. AddEventAsync is the only syncable call: it carries a ChangeLog that describes the
 * added event. The other calls are created with CreateApiCall.
 */
using System;
using AutoMapper;
using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.Network.Mapping.Converters;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.DataTransferObjects.EventLog;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Service.Apis;
using DRAVEVIO.SmartSensorCommon;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    /// <summary>
    /// Registers every conversion that Map needs in EventLogApi: request types go from domain to
    /// DTO, response types from DTO to domain, and the event-log enum goes to its DTO counterpart.
    /// </summary>
    internal class EventLogApiProfile : Profile
    {
        public EventLogApiProfile()
        {
            CreateMap<EventLogType, DataTransferObjects.Enumerations.EventLogType>();
            CreateMap<EventLogResponseDTO, EventLogResponse>();
            CreateMap<EventLogCommentResponseDTO, EventLogCommentResponse>();
            CreateMap<EventLogCommentRequest, EventLogCommentRequestDTO>();
            CreateMap<EventLogListUpdateRequest, EventLogListUpdateRequestDTO>();
            CreateMap<EventLogAddRequest, EventLogAddRequestDTO>();
            // Builds an add request from an existing response with a custom converter instead of
            // member-name matching; AddEventAsync depends on this map as its first mapping step.
            CreateMap<EventLogResponse, EventLogAddRequest>().ConvertUsing(new EventLogResponseConverter());
        }
    }

    public class EventLogApi : BaseApi<IEventLogApi>
    {
        /// <summary>
        /// Supplies the event-log profile, so that Map in this class can resolve the conversions
        /// registered above.
        /// </summary>
        protected override Profile ProvideMapProfile()
        {
            return new EventLogApiProfile();
        }

        public static IApiCall<List<EventLogResponse>> GetEventLogs(EventLogType eventLogType, int? organizationId = null, bool groupEvents = true, bool filterClosed = false)
        {
            return CreateApiCall(async () =>
            {
                // Converts the domain enum with the enum map registered in the profile, because
                // the service contract takes the DTO enumeration type.
                var eventLogMapType = Map<DataTransferObjects.Enumerations.EventLogType>(eventLogType);
                // The service takes filterClosed second, although it is the last parameter here;
                // organizationId defaults to null and is passed on unchanged.
                var result = await Api.GetEventLogsAsync(eventLogMapType, filterClosed, organizationId, groupEvents);
                return Map<List<EventLogResponse>>(result);
            });
        }

        public static IApiCall<List<EventLogResponse>> GetEventLogsByAssetId(EventLogType eventLogType, IList<int> assetIdList, bool groupEvents = true, bool filterClosed = false)
        {
            return CreateApiCall(async () =>
           {
               var eventLogMapType = Map<DataTransferObjects.Enumerations.EventLogType>(eventLogType);
               // The asset IDs are passed through as given, with the same reordering of
               // filterClosed as in GetEventLogs.
               var result = await Api.GetEventLogsByAssetIdAsync(eventLogMapType, filterClosed, assetIdList, groupEvents);
               return Map<List<EventLogResponse>>(result);
           }
            );
        }

        public static IApiCall<bool> PostCommentAsync(EventLogCommentRequest comment)
        {
            return CreateApiCall(async () =>
                {
                    var request = Map<EventLogCommentRequestDTO>(comment);
                    await Api.PostCommentAsync(request);
                    // Any service result is discarded; true is returned only after the await
                    // completes, so a failure surfaces as an exception, never as false.
                    return true;
                });
        }

        public static IApiCall<bool> DismissEventLogAsync(EventLogListUpdateRequest request)
        {
            return CreateApiCall(async () =>
            {
                var requestDTO = Map<EventLogListUpdateRequestDTO>(request);
                await Api.CloseEventLogAsync(requestDTO);
                return true;
            });
        }

        public static IApiCall<EventLogResponse> AddEventAsync(EventLogResponse eventLog, string assetUniqueId)
        {
            return CreateSyncableApiCall(async () =>
                {
                    // Maps in two steps: response to add request through the custom converter,
                    // then add request to DTO.
                    var requestDTO = Map<EventLogAddRequestDTO>(Map<EventLogAddRequest>(eventLog));
                    var responseDTO = await Api.AddEventAsync(requestDTO);
                    return Map<EventLogResponse>(responseDTO);
                },
                new ChangeLog
                {
                    Method = ChangeMethod.Add,
                    Type = EntityType.Events,
                    Parameter = assetUniqueId,
                    EntityId = eventLog.EventLogId.ToString()
                },
                clientCallContent: eventLog,
                isolated: eventLog.AssetID == 0
            );
        }

        public static IApiCall<bool> RequestSupportAsync(EventLogCommentRequest request)
        {
            return CreateApiCall(async () =>
                {
                    // Uses the same request type and DTO mapping as PostCommentAsync but calls the
                    // support endpoint.
                    var eventLogCommentRequest = Map<EventLogCommentRequestDTO>(request);
                    await Api.RequestSupportAsync(eventLogCommentRequest);
                    return true;
                });
        }
    }
}
