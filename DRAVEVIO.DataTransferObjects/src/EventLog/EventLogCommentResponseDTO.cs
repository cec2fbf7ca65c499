using System;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    /// <summary>
    /// A comment on an event and who wrote it when.
    /// </summary>
    public class EventLogCommentResponseDTO : BaseDTO
    {
        public DateTime? timeStamp { get; set; }

        public int? userID { get; set; }

        public string userName { get; set; }

        public string comment { get; set; }
    }
}
