using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    /// <summary>
    /// Events to close, with a comment.
    /// </summary>
    public class EventLogListUpdateRequestDTO : BaseDTO
    {
        public IList<long> eventLogIDList { get; set; }

        public string comment { get; set; }
    }
}
