/*
 * Report request for an asset: asset ID, report type ID and an optional comment.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Report
{
    public class ReportAddRequestDTO : BaseDTO
    {
        [Required]
        public int assetID { get; set; }
        [Required]
        public int typeID { get; set; }
        public string comment { get; set; }
    }
}
