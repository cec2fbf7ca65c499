namespace DRAVEVIO.DataTransferObjects.EventLog
{
    /// <summary>
    /// A new event the user adds to an asset.
    /// </summary>
    public class EventLogAddRequestDTO : BaseDTO
    {
        public int assetID { get; set; }

        public int eventTypeID { get; set; }

        public string eventLogDescription { get; set; }

        public int eventLogSubTypeID { get; set; }
    }
}
