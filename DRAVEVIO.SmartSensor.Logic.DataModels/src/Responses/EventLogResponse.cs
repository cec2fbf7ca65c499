/*
 * Plain data for one event log entry: its event type and subtype, the asset, the creator,
 * measurement details, its closed state and its comments.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System;
    using System.Collections.Generic;
    using Enums;
    using MvvmHelpers;

    public class EventLogResponse
    {
        public long EventLogId { get; set; }

        public string EventTypeName { get; set; }

        public string EventDescription { get; set; }

        public int AssetID { get; set; }

        public string AssetName { get; set; }

        public IList<long> EventLogIDList { get; set; }

        public DateTime EventLogCreatedOn { get; set; }

        /// <summary>
        /// An EventLogType enum, while EventLogSubtypeID is a plain int.
        /// </summary>
        public EventLogType EventTypeID { get; set; }

        public int EventLogCreatedByUserID { get; set; }

        public string EventLogCreatedByUserName { get; set; }

        public string MeasurementTypeName { get; set; }

        public string MeasurementTypeCode { get; set; }

        public DateTime? MeasurementCreatedOn { get; set; }

        /// <summary>
        /// Nullable, so a missing closed state is null rather than false.
        /// </summary>
        public bool? IsClosed { get; set; }

        /// <summary>
        /// Uses the ObservableCollection type from the imported namespaces, rather than IList as
        /// EventLogIDList does.
        /// </summary>
        public ObservableCollection<EventLogCommentResponse> Comments { get; set; }

        public int CountOfEventLogs { get; set; }

        public int EventLogSubtypeID { get; set; }

        public string EventLogSubtypeName { get; set; }

        public string EventLogSubtypeDisplayName { get; set; }
    }
}
