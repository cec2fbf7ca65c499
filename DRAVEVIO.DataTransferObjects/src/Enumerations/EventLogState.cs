/*
 * Event log states; Ignored is set to 1, so Acknowledged becomes 2.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum EventLogState
    {
        Ignored = 1,
        Acknowledged
    }
}
