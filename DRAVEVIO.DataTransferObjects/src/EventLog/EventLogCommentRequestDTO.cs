namespace DRAVEVIO.DataTransferObjects.EventLog
{
    /// <summary>
    /// A comment on one event, or a support request about it.
    /// </summary>
    public class EventLogCommentRequestDTO : BaseDTO
    {
        public long eventLogID { get; set; }

        public string comment { get; set; }
    }
}
