/*
 * Request body attaching a comment to the event log entry with the given id.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class EventLogCommentRequest
    {
        public long EventLogID { get; set; }

        public string Comment { get; set; }
    }
}
