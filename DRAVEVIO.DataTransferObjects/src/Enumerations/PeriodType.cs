/*
 * Period lengths from Hourly at 1 to Yearly at 5; the value rises as the span grows.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum PeriodType
    {
        Hourly = 1,
        Daily = 2,
        Weekly = 3,
        Monthly = 4,
        Yearly = 5,
    }
}
