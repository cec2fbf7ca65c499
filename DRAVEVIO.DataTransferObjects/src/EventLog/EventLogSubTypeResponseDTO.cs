namespace DRAVEVIO.DataTransferObjects.EventLog
{
    /// <summary>
    /// A subtype a user can pick for an event of an asset type.
    /// </summary>
    public class EventLogSubTypeResponseDTO : BaseDTO
    {
        public string eventlogSubTypeDisplayName { get; set; }

        public int eventLogSubTypeID { get; set; }

        public string eventLogSubTypeName { get; set; }
    }
}
