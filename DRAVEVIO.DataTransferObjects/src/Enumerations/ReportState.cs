/*
 * Report states 1 to 5; Pending has 5 even though it is listed after Completed at 4.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum ReportState
    {
        Requested = 1,
        Revoked = 2,
        Rejected = 3,
        Completed = 4,
        Pending = 5
    }
}
