/*
 * Caches one event log entry keyed by the caller-supplied long EventLogId. Event type, asset,
 * creator and measurement details are plain columns, while the related ID list and comments are
 * byte columns.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("EventLogDb")]
    public class EventLogDb
    {
        [PrimaryKey]
        public long EventLogId { get; set; }

        public string EventTypeName { get; set; }

        public string EventDescription { get; set; }

        /// <summary>
        /// Indexed so that rows can be filtered by asset without a full scan. This is the int
        /// AssetID, not the string key that AssetDb children use.
        /// </summary>
        [Indexed]
        public int AssetID { get; set; }

        public string AssetName { get; set; }

        public DateTime EventLogCreatedOn { get; set; }

        public EventLogType EventTypeID { get; set; }

        public int EventLogCreatedByUserID { get; set; }

        public string EventLogCreatedByUserName { get; set; }

        public string MeasurementTypeCode { get; set; }

        public string MeasurementTypeName { get; set; }

        public DateTime? MeasurementCreatedOn { get; set; }

        /// <summary>
        /// A nullable bool gives three states, with NULL distinct from false, and this column is
        /// indexed as well.
        /// </summary>
        [Indexed]
        public bool? IsClosed { get; set; }

        public int CountOfEventLogs { get; set; }

        /// <summary>
        /// Bytes of an IList&lt;long&gt;, per the Serialize attribute. CountOfEventLogs is a
        /// separate column and is not derived from this list here.
        /// </summary>
        [Serialize(typeof(IList<long>))]
        public byte[] EventLogIDList { get; set; }

        [Serialize(typeof(IList<EventLogCommentResponse>))]
        public byte[] Comments { get; set; }

        public int EventLogSubtypeID { get; set; }

        public string EventLogSubtypeName { get; set; }

        public string EventLogSubtypeDisplayName { get; set; }
    }
}
