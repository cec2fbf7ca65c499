/*
 * Carries one asset event from the service to the app and has no behaviour of its own: its ids,
 * type and subtype, the asset, who created it, the measurement it refers to, whether it is closed,
 * and its comments.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    /// <summary>
    /// An event of an asset, with its comments; grouped events carry the ids of the group.
    /// </summary>
    public class EventLogResponseDTO : BaseDTO
    {
        public long eventLogID { get; set; }

        public string eventTypeName { get; set; }

        public string eventDescription { get; set; }

        public int assetID { get; set; }

        public string assetName { get; set; }

        public IList<long> eventLogIDList { get; set; }

        public DateTime eventLogCreatedOn { get; set; }

        /// <summary>
        /// Holds an EventLogType enumeration value rather than a plain number, whatever its name
        /// says.
        /// </summary>
        public EventLogType eventTypeID { get; set; }

        public int eventLogCreatedByUserID { get; set; }

        public string eventLogCreatedByUserName { get; set; }

        public string measurementTypeName { get; set; }

        public string measurementTypeCode { get; set; }

        public DateTime? measurementCreatedOn { get; set; }

        /// <summary>
        /// Nullable, so it has three states: true, false, or null when no closed state was given.
        /// </summary>
        public bool? isClosed { get; set; }

        public IList<EventLogCommentResponseDTO> comments { get; set; }

        public int countOfEventLogs { get; set; }

        public int eventLogSubtypeID { get; set; }

        public string eventLogSubtypeName { get; set; }

        public string eventLogSubtypeDisplayName { get; set; }
    }
}
