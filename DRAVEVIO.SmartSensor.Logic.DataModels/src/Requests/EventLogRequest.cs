using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using System;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class EventLogRequest
    {
        /// <summary>
        /// Gets or sets Event Log Type (eg: New, Open, Ignored, Closed)
        /// Used to filter the list by Log Type
        /// </summary>
        public EventLogType EventLogType { get; set; }

        /// <summary>
        /// Gets or sets Organization ID (if this is multi organization feature)        
        /// </summary>
        public string OrganizationId { get; set; }
    }
}
