/*
 * Report record: ID, type ID and display name, asset ID, request and status-update dates,
 * requesting and updating user IDs, a state enum, a file path and a comment.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System;

namespace DRAVEVIO.DataTransferObjects.Report
{
    public class ReportResponseDTO : BaseDTO
    {
        public int id { get; set; }
        public int typeID { get; set; }
        public string typeDisplayName { get; set; }
        public int assetID { get; set; }
        public DateTime requestDate { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so an unset one reads DateTime.MinValue.
        /// </summary>
        public DateTime updateStatusDate { get; set; }
        public int requestedBy { get; set; }
        public int updatedBy { get; set; }
        public ReportState state { get; set; }
        public string filePath { get; set; }
        public string comment { get; set; }

    }
}
