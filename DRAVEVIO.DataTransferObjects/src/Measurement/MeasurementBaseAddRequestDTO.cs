/*
 * Base measurement upload: device UID, required timestamp and unique ID, firmware and application
 * versions, plus cumulative values and trend entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementBaseAddRequestDTO : BaseDTO
    {
        public string deviceUID { get; set; }
        [Required]
        public DateTime measurementTakenOn { get; set; }
        /// <summary>
        /// Required rejects a uniqueID that is null, empty or whitespace only.
        /// </summary>
        [Required]
        public string uniqueID { get; set; }
        public string firmwareVersion { get; set; }
        public string applicationVersion { get; set; }
        public IList<MeasurementRequestDTO> cumulativeData { get; set; }
        public IList<TrendMeasurementRequestDTO> trendData { get; set; }
    }
}
