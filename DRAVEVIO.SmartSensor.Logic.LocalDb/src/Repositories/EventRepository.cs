/*
 * Provides the SQL repository for event log entries, storing EventLogResponse items as EventLogDb
 * rows; SqlRepository does all storage work, and the profile supplies only the response-to-row
 * map.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class EventRepository : SqlRepository<EventLogResponse, EventLogDb>
    {

        protected override Profile ProvideMapProfile() => new EventMapPorifle();
    }

    internal class EventMapPorifle : Profile
    {
        public EventMapPorifle()
        {
            this.CreateMapExt<EventLogResponse, EventLogDb>();
        }
    }

}
