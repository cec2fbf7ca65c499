/*
 * Report type with a numeric ID, a name and a display name.
 */
namespace DRAVEVIO.DataTransferObjects.Report
{
    public class ReportTypeResponseDTO : BaseDTO
    {
        public int id { get; set; }
        public string name { get; set; }
        public string displayName { get; set; }
    }
}
