/*
 * Retention intervals: Infinite at 0, then Year at 1 through Minute at 5; the interval gets
 * shorter as the value rises.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum RollingInterval
    {
        Infinite = 0, // data is kept forever
        Year = 1,
        Month = 2,
        Day = 3,
        Hour = 4,
        Minute = 5,
    }
}
