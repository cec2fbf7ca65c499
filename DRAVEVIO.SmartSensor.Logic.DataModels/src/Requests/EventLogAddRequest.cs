/*
 * Request body for adding an event log entry to an asset, with its type, subtype and description.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class EventLogAddRequest
    {
        public int AssetID { get; set; }

        public int EventTypeID { get; set; }

        public string EventLogDescription { get; set; }

        public int EventLogSubTypeID { get; set; }
    }
}
