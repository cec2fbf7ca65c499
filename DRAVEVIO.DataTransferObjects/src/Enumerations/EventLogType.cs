/*
 * Event categories, with All at 0, then 1 to 4, and Maintenance at 8.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum EventLogType
    {
        All = 0,
        Recommendations = 1,
        Alarms = 2,
        Alerts = 3,
        Comment = 4,
        Maintenance = 8
    }
}
