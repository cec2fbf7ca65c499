/*
 * Report file content as a string, together with a comment.
 */
namespace DRAVEVIO.DataTransferObjects.Report
{
    public class ReportRequestDTO : BaseDTO
    {
        public string fileContent { get; set; }
        public string comment { get; set; }
    }
}
