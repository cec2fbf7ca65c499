/*
 * Plain data for one event log subtype: its id, its name and its display name.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class EventLogSubTypeResponse
    {
        public string EventlogSubTypeDisplayName { get; set; }

        public int EventLogSubTypeID { get; set; }

        public string EventLogSubTypeName { get; set; }
    }
}
