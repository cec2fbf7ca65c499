using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// Body that applies one comment or status change to several event log entries at once.
    /// </summary>
    public class EventLogListUpdateRequest
    {
        /// <summary>
        /// Gets or sets EventLogIDList to acknowledge, ignore or change Comment
        /// </summary>
        public IList<long> EventLogIDList { get; set; }

        /// <summary>
        /// Gets or sets Comment to add or change
        /// </summary>
        public string Comment { get; set; }
    }
}
