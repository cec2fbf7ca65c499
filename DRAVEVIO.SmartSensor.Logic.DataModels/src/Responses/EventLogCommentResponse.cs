/*
 * Plain data for one comment on an event log entry. Its time and user id are nullable.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System;

    public class EventLogCommentResponse
    {
        public DateTime? TimeStamp { get; set; }

        public int? UserId { get; set; }

        public string UserName { get; set; }

        public string Comment { get; set; }
    }
}
