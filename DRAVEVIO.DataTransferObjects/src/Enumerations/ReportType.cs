/*
 * Report kinds; the only member, ExpertReport, is 1, so the value 0 has no name.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum ReportType
    {
        ExpertReport = 1
    }
}
