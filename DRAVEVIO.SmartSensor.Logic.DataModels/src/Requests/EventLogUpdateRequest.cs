/*
 * Request body carrying only the comment text for an event log update.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class EventLogUpdateRequest
    {
        public string Comment { get; set; }
    }
}
