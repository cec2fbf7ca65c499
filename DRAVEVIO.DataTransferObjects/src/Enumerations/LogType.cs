/*
 * Log sources: Undefined is 0 and Backend 1, then Client is pinned at 4, so Worker through ServIS
 * run from 5 to 11 and nothing takes 2 or 3.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum LogType
    {
        Undefined = 0,
        Backend,
        Client = 4,
        Worker,
        Database,
        App,
        Portal,
        Gateway,
        Ability,
        ServIS
    }
}
